namespace Calnorex.Game.Models.Ships.Enviroments
{
    /// <summary>
    /// What a ship's AI sees of the battle when its behaviours weigh what to do.
    /// </summary>
    public interface IShipEnviroment
    {
    }
}
