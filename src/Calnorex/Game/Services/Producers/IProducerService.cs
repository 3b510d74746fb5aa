/*
 * Resource producers by code: collect output and read capacity, produced amount, productivity and
 * GetRemainer values.
 */
namespace Calnorex.Game.Services.Producers
{
    public interface IProducerService
    {
        void CollectResource(int code);

        int GetCapacity(int code);

        int GetProduced(int code);

        int GetProductivity(int code);

        int GetRemainer(int code);
    }
}
