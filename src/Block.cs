using Blocksters.Terrain;

/// <summary>
/// One block of the world, of a given type.
/// </summary>
public class Block
{
    public BlockType type;

    public Block(BlockType type)
    {
        this.type = type;
    }
}
