namespace Blocksters.Terrain
{
    /// <summary>
    /// A kind of block, known by its name.
    /// </summary>
    public class BlockType
    {
        public string name;

        public BlockType(string name)
        {
            this.name = name;
        }
    }
}
