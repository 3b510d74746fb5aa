/*
 * Ship AI bound to a settable BaseShipController, with Init, UpdateBehaviour and Destroy hooks.
 */
namespace Calnorex.Game.Models.Ships
{
    public interface IShipAI
    {
        BaseShipController shipController { get; set; }

        void Init();
        void Destroy();
        void UpdateBehaviour();
    }
}
