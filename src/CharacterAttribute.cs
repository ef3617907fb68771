/// <summary>
/// One character attribute: a base raised by skills, a bonus from talents and equipment, and the
/// current value. The base is kept in CharPrefs under "Attribute: &lt;id&gt;".
/// </summary>
public class CharacterAttribute
{
    public InvStat.Identifier id;
    public float baseMaxValue;
    public float bonus;
    public float value;

    /// <summary>
    /// Loads the base from CharPrefs (defaultBase when none is saved) and fills the value.
    /// </summary>
    public CharacterAttribute(InvStat.Identifier id, float defaultBase)
    {
        this.id = id;
        baseMaxValue = CharPrefs.Current().GetFloat(Key, defaultBase);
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
