using UnityEngine;

/// <summary>
/// Places the objects quests create in the UI.
/// </summary>
public static class QuestTransform
{
    /// <summary>
    /// Puts go under parent (when given) at the parent's origin and unit scale.
    /// </summary>
    public static void Set(GameObject go, GameObject parent)
    {
        Transform t = go.transform;
        if (parent != null)
            t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
    }
}
