/// <summary>
/// The translation sheets of quest titles, one per quest NPC.
/// </summary>
public enum SheetTitle
{
    Wizard,
    Merchant
}
