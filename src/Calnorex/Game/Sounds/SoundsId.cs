/*
 * Integer sound identifiers grouped by hundreds: 100s for music and battle, 200s for interface,
 * 500s for in-game sounds, 700s for effects and 800s for map ambience. The const values are
 * compiled into the code that uses them, so changing one requires rebuilding those callers.
 * BattleLoop is a static array rather than a const so that it can hold several ids.
 */
using Calnorex.Game.Models.Units;

namespace Calnorex.Game.Sounds {

    public class SoundsId {
        // Music
        public const int BuildingModeLoop = 101;
        public const int NewFeatureMusic = 102;
        public const int IntroMusic = 103;
        
        // Battle
        public static int[] BattleLoop = new int[]{111, 112, 113, 114, 115};


        /// <summary>
        /// Continues the battle range right after the BattleLoop ids.
        /// </summary>
        public const int BattleShip              = 116;



        // Interface        
        public const int CommonButtonClick       = 201;
        /// <summary>
        /// Interface sounds are numbered consecutively from 201 to 211.
        /// </summary>
        public const int SpecialButtonClick      = 202;

        public const int ConfirmationButtonClick = 203;
        public const int CancelationButtonClick  = 204;
        public const int AccelerationButtonClick = 205;

        public const int TapWood                 = 206;
        public const int TapStone                = 207;
        public const int TapWater                = 208;


        public const int ToolbarOpen = 209;
        public const int ToolbarClose = 210;
        public const int ZoomIn = 211;
        

        // In-game
        public const int WaterLoop               = 501;
        public const int WoodLoop                = 502;
        public const int StoneFx                 = 503;

        public const int CollectionNoise         = 504;
        public const int CollectionFood          = 505;
        public const int CollectionWood          = 506;
        public const int CollectionGems          = 507;
        public const int CollectionDivineGems    = 508;

        public const int Upgrade                 = 509;
        public const int BirdsLoop               = 510;
        public const int HammerAction            = 511;
        /// <summary>
        /// Shares the value 511 with HammerAction, so code comparing ids cannot tell these two
        /// apart.
        /// </summary>
        public const int AxingAction             = 511;
        public const int CardSlide               = 512;
        public const int OpenUnderworldDoor      = 513;
        public const int CloseunderworldDoor     = 514;
        public const int BuilderCallingOut       = 515;
        public const int ChargingCarrierCarrying = 516;
        public const int EnteringCombatUnit      = 517;
        public const int SmallTroopsMarching     = 518;
        public const int MediumTroopsMarching    = 519;
        public const int LargeTroopsMarching     = 520;
        /// <summary>
        /// Shares the value 520 with LargeTroopsMarching, so these two cannot be told apart by id.
        /// </summary>
        public const int ThumbwheelMachineLoop   = 520;


        
        public const int Gong1Fx       = 701;
        /// <summary>
        /// Effect ids are not consecutive; only the listed values exist.
        /// </summary>
        public const int SmokeBombFx                = 704;
        public const int MagicExplosionFX          =705;
       

        public const int MapAmbience             = 801;
    }
}
