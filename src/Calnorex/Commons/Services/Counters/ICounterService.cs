/*
 * Integer counters addressed by code, with an optional maximum and a Can check paired with each of
 * set, add and subtract.
 */
namespace Calnorex.Commons.Services.Counters
{
    public interface ICounterService
    {
        int GetValue(int code);
        int? GetMaxValue(int code);

        bool CanSet(int code, int value);
        void Set(int code, int value);

        bool CanAdd(int code, int value); 
        void Add(int code, int value);

        bool CanSubtract(int code, int value);
        void Subtract(int code, int value);
    }
}
