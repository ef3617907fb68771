using UnityEngine;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

/// <summary>
/// Spawns creatures from the scene's prefabs (one per MOBTypes value) at free places in the world.
/// </summary>
public class MOBManagement : MonoBehaviour {
	
	public TerrainLoader terrain;
	public GameObject[] prefabs;
	public bool spawnMobs = true;
	
	/// <summary>
	/// Spawns a copy of the type's prefab at the nearest free position and hands it to callback.
	/// </summary>
	public void ForceSpawn (Vector3i pos, MOBTypes type, int range, System.Action<GameObject> callback, Quaternion rotation)
	{
		int index = (int) type;
		if (index >= prefabs.Length || prefabs[index] == null)
		{
			Debug.LogWarning("MOBS: No prefab for " + type);
			return;
		}
		
		Vector3i p = FindSpawnPosition(pos, type, range);
		var go = Instantiate(prefabs[index], new Vector3(p.X, p.Y, p.Z), rotation) as GameObject;
		Debug.Log("MOBS: Spawned " + type + " at " + p);
		if (callback != null)
			callback(go);
	}
	
	/// <summary>
	/// The nearest position within range whose block and the one above are empty, searched in
	/// growing shells around pos; pos itself when none is free.
	/// </summary>
	public Vector3i FindSpawnPosition (Vector3i pos, MOBTypes type, int range)
	{
		Vector3i best = null;
		int bestDist = int.MaxValue;
		// Shell r holds no position nearer than r, so the search stops once r * r reaches the best.
		for (int r = 0; r <= range && r * r < bestDist; r++)
		{
			for (int x = -r; x <= r; x++)
			{
				for (int y = -r; y <= r; y++)
				{
					bool edge = Mathf.Abs(x) == r || Mathf.Abs(y) == r;
					for (int z = -r; z <= r; z += edge ? 1 : 2 * r)
					{
						int dist = x * x + y * y + z * z;
						if (dist < bestDist && IsFree(pos.X + x, pos.Y + y, pos.Z + z))
						{
							best = new Vector3i(pos.X + x, pos.Y + y, pos.Z + z);
							bestDist = dist;
						}
					}
				}
			}
		}
		return best ?? pos;
	}
	
	bool IsFree (int x, int y, int z)
	{
		World world = terrain.world;
		return world[x, y, z].type == BlockTypes.None && world[x, y + 1, z].type == BlockTypes.None;
	}
}
