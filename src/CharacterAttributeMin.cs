/// <summary>
/// An attribute whose base is lowered down to absoluteMin.
/// </summary>
public class CharacterAttributeMin : CharacterAttribute
{
    public float absoluteMin;

    public CharacterAttributeMin(InvStat.Identifier id, float defaultBase, float absoluteMin)
        : base(id, defaultBase)
    {
        this.absoluteMin = absoluteMin;
    }
}
