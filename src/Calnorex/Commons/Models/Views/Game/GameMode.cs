namespace Calnorex.Commons.Models.Views.Game
{
    /// <summary>
    /// The world the player is in. Its name is the world id, the scope loaded for it and the
    /// state of the view definitions used in it.
    /// </summary>
    public class GameMode
    {
        public static readonly GameMode Town = new GameMode("Town");
        public static readonly GameMode Combat = new GameMode("Combat");
        public static readonly GameMode SeaCombat = new GameMode("SeaCombat");

        public GameMode(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
