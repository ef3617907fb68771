using System.Collections.Generic;

/// <summary>
/// The recipes of a crafting station.
/// </summary>
[System.Serializable]
public class RecipeManager
{
    public List<Recipe> recipes = new List<Recipe>();

    /// <summary>
    /// The recipe with that name, or null.
    /// </summary>
    public Recipe search(string name, bool onlyUnlocked)
    {
        foreach (Recipe recipe in recipes)
        {
            if (recipe.name == name)
                return recipe;
        }
        return null;
    }
}
