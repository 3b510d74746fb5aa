namespace Calnorex.Game.Facades.Sidebars
{
    /// <summary>
    /// An entry of the sidebar menu, by name ("Settings", "DailyReward", "Achievements", ...).
    /// </summary>
    public class SidebarItem
    {
        public SidebarItem(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
