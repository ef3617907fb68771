namespace Blocksters.Terrain
{
    /// <summary>
    /// The block types the scripts name.
    /// </summary>
    public static class BlockTypes
    {
        public static readonly BlockType None = new BlockType("None");
        public static readonly BlockType Acid = new BlockType("Acid");
    }
}
