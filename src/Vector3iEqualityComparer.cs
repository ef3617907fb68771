using System.Collections.Generic;

namespace Blocksters.MathLib
{
    /// <summary>
    /// Compares Vector3i positions by their coordinates, for dictionaries keyed by position.
    /// </summary>
    public class Vector3iEqualityComparer : IEqualityComparer<Vector3i>
    {
        public bool Equals(Vector3i a, Vector3i b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a == null || b == null) return false;
            return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        }

        public int GetHashCode(Vector3i v)
        {
            return v.X * 73856093 ^ v.Y * 19349663 ^ v.Z * 83492791;
        }
    }
}
