namespace Calnorex.Commons.Models.Views.Definitions
{
    /// <summary>
    /// How the views of a type behave in one game mode (the state is named after the mode,
    /// "Town", "Combat", ...): the interaction strategy and the controller they are given.
    /// </summary>
    public class ViewTypeStateDefinition
    {
        public ViewTypeStateDefinition(string name, string strategy, string controller)
        {
            Name = name;
            Strategy = strategy;
            Controller = controller;
        }

        public string Name { get; private set; }

        public string Strategy { get; private set; }

        public string Controller { get; private set; }
    }
}
