namespace Calnorex.Game.Models.Armies
{
    /// <summary>
    /// A unit the user takes into a combat: its id in the army and its unit code.
    /// </summary>
    public class UserUnit
    {
        /// <summary>Gets the id of this unit in its army.</summary>
        public int Id { get; private set; }

        /// <summary>Gets the unit code.</summary>
        public int Code { get; private set; }

        public UserUnit(int id, int code)
        {
            Id = id;
            Code = code;
        }
    }
}
