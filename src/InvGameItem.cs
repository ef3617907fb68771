/// <summary>
/// An item held or offered: its kind's fields plus data value and count.
/// </summary>
[System.Serializable]
public class InvGameItem
{
    public string name;
    public string itemName;
    public UIAtlas iconAtlas;
    public string iconName;
    public int durability = 1;
    public byte data;
    public int count;

    public InvGameItem(InvBaseItem baseItem)
    {
        name = baseItem.name;
        itemName = baseItem.itemName;
        iconAtlas = baseItem.iconAtlas;
        iconName = baseItem.iconName;
        durability = baseItem.durability;
    }
}
