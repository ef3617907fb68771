/// <summary>
/// A crafting recipe; whether the character has unlocked it is kept in CharPrefs.
/// </summary>
[System.Serializable]
public class Recipe
{
    public string name;

    public bool IsUnlocked()
    {
        return CharPrefs.Current().GetInt("Recipe: " + name) == 1;
    }

    public void Unlock()
    {
        CharPrefs.Current().SetInt("Recipe: " + name, 1);
        CharPrefs.Current().Save();
    }
}
