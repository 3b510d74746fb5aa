namespace Calnorex.Game.Models.Ships.Enviroments
{
    /// <summary>
    /// One ship as its AI sees it: how far its weapons are from bearing on the opponent (1000 or
    /// more while they do not), whether they are loaded, and the seconds since it last hit and was
    /// hit.
    /// </summary>
    public class ShipInfo
    {
        public float sideInSightDistance;
        public float specialInSightDistance;
        public bool sideFire;
        public bool specialFire;
        public float lastTimeOpponentHit;
        public float lastTimeGettingHit;
    }
}
