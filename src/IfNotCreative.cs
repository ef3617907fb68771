using UnityEngine;
using Syravia.BlockWorld;

/// <summary>
/// Removes objects that only belong in worlds other than creative ones.
/// </summary>
public static class IfNotCreative
{
    /// <summary>
    /// In a creative world destroys go and returns true; otherwise returns false.
    /// </summary>
    public static bool Kill(GameObject go)
    {
        if (TerrainLoader.Mode != WorldMode.Mode_Creative)
            return false;

        Debug.Log("CREATIVE: Removing " + go.name);
        Object.Destroy(go);
        return true;
    }
}
