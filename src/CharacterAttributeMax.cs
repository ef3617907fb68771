/// <summary>
/// An attribute whose base is raised up to absoluteMax.
/// </summary>
public class CharacterAttributeMax : CharacterAttribute
{
    public float absoluteMax;

    public CharacterAttributeMax(InvStat.Identifier id, float defaultBase, float absoluteMax)
        : base(id, defaultBase)
    {
        this.absoluteMax = absoluteMax;
    }
}
