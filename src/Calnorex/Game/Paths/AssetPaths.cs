namespace Calnorex.Game.Paths {
    /// <summary>
    /// Resource folder paths. Folder constants end in a slash, so a file name can be appended
    /// directly.
    /// </summary>
    public class AssetPaths {
        /// <summary>
        /// Pasta de atlases.
        /// </summary>
        public const string ATLASES = "Atlases/";

        /// <summary>
        /// Pasta de prefabs dos edifícios.
        /// </summary>
        public const string BUILDINGS = "GamePrefabs/Buildings/";

        /// <summary>
        /// Pasta de prefabs de popups.
        /// </summary>
        public const string POPUPS = "Popups/";

        /// <summary>
        /// Pasta de texturas.
        /// </summary>
        public const string TEXTURES = "Textures/";

        /// <summary>
        /// Pasta de popups de combate.
        /// </summary>
        public const string COMBAT_POPUPS = "Popups/Combat/";

        /// <summary>
        /// Pasta de popups de combate naval.
        /// </summary>
        public const string SEA_COMBAT_POPUPS = "Popups/SeaCombat/";

        /// <summary>
        /// Pasta de popups do mapa.
        /// </summary>
        public const string MAP_POPUPS = "Popups/Map/";

        /// <summary>
        /// Pasta de prefabs.
        /// </summary>
        public const string PREFABS = "GamePrefabs/";

        /// <summary>
        /// Pasta de prefabs da UI.
        /// </summary>
        public const string UI_PREFABS = "GamePrefabs/UI/";

        /// <summary>
        /// Pasta de prefabs dos portrait containers.
        /// </summary>
        public const string PORTRAIT_CONTAINERS = "GamePrefabs/UI/PortraitContainers/";

        /// <summary>
        /// Pasta de prefabs dos QTEs.
        /// </summary>
        public const string QTE = "GamePrefabs/UI/Combat/QTE/";

        /// <summary>
        /// Caminho da animação padrão de objeto que vai para surpresa.
        /// </summary>
        public const string DEFAULT_ITEM_ANIM = "GamePrefabs/DefaultItemAnim";

        /// <summary>
        /// Pasta de prefabs dos personagens.
        /// </summary>
        public const string CHARACTERS = "GamePrefabs/Characters/";

        /// <summary>
        /// Pasta de animações de cinematics.
        /// </summary>
        public const string CINEMATICS = "GamePrefabs/Cinematics/";

        /// <summary>
        /// Pasta de prefabs de combate.
        /// </summary>
        public const string COMBAT = "GamePrefabs/Combat/";

        /// <summary>
        /// Pasta de prefabs de combate naval.
        /// </summary>
        public const string SEACOMBAT = "GamePrefabs/SeaCombat/";

        /// <summary>
        /// Pasta de FXs de combate naval.
        /// </summary>
        public const string SEACOMBAT_FX = "GamePrefabs/SeaCombat/FX/";

        /// <summary>
        /// Pasta de prefabs de town.
        /// </summary>
        public const string TOWN = "GamePrefabs/Town/";

        /// <summary>
        ///  Pasta de prefabs de summon ball
        /// </summary>
        public const string SUMMON_BALLS = "GamePrefabs/SummonBalls/";

        /// <summary>
        /// Pasta de prefabs das bandeiras.
        /// </summary>
        public const string FLAGS = "GamePrefabs/Town/Flags/";

        /// <summary>
        /// Pasta de prefabs de territórios.
        /// </summary>
        public const string MAP = "GamePrefabs/Map/";

        /// <summary>
        /// Pasta de prefabs de decorações de territórios.
        /// </summary>
        public const string MAP_DECORATIONS = "GamePrefabs/Map/Decorations/";

        /// <summary>
        /// Pasta de particulas.
        /// </summary>
        public const string PARTICLES = "Particles/";

        /// <summary>
        /// Pasta de objetos spawnáveis no campo de combate.
        /// </summary>
        public const string SPAWNABLES = "GamePrefabs/Combat/Spawnables/";

        /// <summary>
        /// Pasta de objetos de projéteis.
        /// </summary>
        public const string PROJECTILES = "GamePrefabs/Combat/Projectiles/";

        /// <summary>
        /// Pasta com sprites de personagens.
        /// </summary>
        public const string CHARACTER_TEXTURES = "Textures/Characters/";
    }
}
