/// <summary>
/// One character attribute: a base raised by skills, a bonus from talents and equipment, and the
/// current value, which moves with the maximum when the base or bonus changes. The base is kept in
/// CharPrefs under "Attribute: &lt;id&gt;".
/// </summary>
public class CharacterAttribute
{
    public InvStat.Identifier id;
    public float value;
    private float baseMax;
    private float extra;

    public float baseMaxValue
    {
        get { return baseMax; }
        set { this.value += value - baseMax; baseMax = value; }
    }

    public float bonus
    {
        get { return extra; }
        set { this.value += value - extra; extra = value; }
    }

    /// <summary>
    /// Loads the base from CharPrefs (defaultBase when none is saved) and fills the value.
    /// </summary>
    public CharacterAttribute(InvStat.Identifier id, float defaultBase)
    {
        this.id = id;
        baseMax = CharPrefs.Current().GetFloat(Key, defaultBase);
        value = maxValue;
    }

    public float maxValue
    {
        get { return baseMaxValue + bonus; }
    }

    private string Key
    {
        get { return "Attribute: " + id; }
    }

    public void Refresh()
    {
        value = maxValue;
    }

    public void Save()
    {
        CharPrefs.Current().SetFloat(Key, baseMaxValue);
    }
}
