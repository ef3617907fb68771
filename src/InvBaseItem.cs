/// <summary>
/// A kind of item as the item database lists it.
/// </summary>
[System.Serializable]
public class InvBaseItem
{
    public string name;
    public string itemName;
    public UIAtlas iconAtlas;
    public string iconName;
    public int durability = 1;
}
