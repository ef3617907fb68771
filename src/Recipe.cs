/// <summary>
/// A crafting recipe; whether the character has unlocked it is kept in CharPrefs.
/// </summary>
[System.Serializable]
public class Recipe
{
    public string name;

    public void Unlock()
    {
        CharPrefs.Current().SetInt("Recipe: " + name, 1);
        CharPrefs.Current().Save();
    }
}
