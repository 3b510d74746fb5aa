/*
 * Holds one ship equipment item: code, name, icon, cost and whether it is equipped. Name and
 * IconName have protected setters so subclasses can change them. The other properties are fixed at
 * construction.
 */
using Calnorex.Commons.Facades.Items;

public class ShipEquipment
{
    public ShipEquipment(int code, string name, string iconName, ItemInfo cost, bool equipped)
    {
        Code = code;
        Name = name;
        IconName = iconName;
        Cost = cost;
        Equipped = equipped;
    }

    public int Code { get; private set; }

    public string Name { get; protected set; }

    public string IconName { get; protected set; }

    public bool Equipped { get; private set; }

    public ItemInfo Cost { get; private set; }
}
