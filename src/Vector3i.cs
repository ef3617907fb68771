/// <summary>
/// An integer block position. A class, so two instances are equal only through
/// Blocksters.MathLib.Vector3iEqualityComparer.
/// </summary>
public class Vector3i
{
    public int X;
    public int Y;
    public int Z;

    public Vector3i(int x, int y, int z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public override string ToString()
    {
        return "(" + X + ", " + Y + ", " + Z + ")";
    }
}
