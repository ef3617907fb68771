using System.Collections.Generic;

/// <summary>
/// The recipes of a crafting station.
/// </summary>
[System.Serializable]
public class RecipeManager
{
    public List<Recipe> recipes = new List<Recipe>();

    /// <summary>
    /// The recipe with that name (only when unlocked, if asked), or null.
    /// </summary>
    public Recipe search(string name, bool onlyUnlocked)
    {
        foreach (Recipe recipe in recipes)
        {
            if (recipe.name == name && (!onlyUnlocked || recipe.IsUnlocked()))
                return recipe;
        }
        return null;
    }
}
