using System.Collections.Generic;
using Blocksters.MathLib;

/// <summary>
/// The loaded world: blocks by position and named data objects saved with it.
/// </summary>
public class World
{
    private Dictionary<Vector3i, Block> blocks = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
    private Dictionary<string, object> data = new Dictionary<string, object>();

    /// <summary>
    /// The block stored at the position, or Helper.NoneBlock where nothing is set.
    /// </summary>
    public Block this[int x, int y, int z]
    {
        get
        {
            Block block;
            if (blocks.TryGetValue(new Vector3i(x, y, z), out block))
                return block;
            return Helper.NoneBlock;
        }
        set
        {
            blocks[new Vector3i(x, y, z)] = value;
        }
    }

    /// <summary>
    /// The object saved under key, or null when there is none.
    /// </summary>
    public object GetData(string key)
    {
        object value;
        data.TryGetValue(key, out value);
        return value;
    }

    public void SetData(string key, object value)
    {
        data[key] = value;
    }
}
