namespace Blocksters.Terrain.chunk
{
    /// <summary>
    /// The mob kinds; the value indexes MOBManagement.prefabs.
    /// </summary>
    public enum MOBTypes : byte
    {
        zombie,
        skeleton,
        spider,
        quest_wizard,
        merchant
    }
}
