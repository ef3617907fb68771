using UnityEngine;
using Syravia.BlockWorld;

/// <summary>
/// Holds the loaded world and the mode it is played in.
/// </summary>
public class TerrainLoader : MonoBehaviour {
	public World world;
	public static WorldMode Mode;
	
	void Awake()
	{
		// The scene may hand in a world; otherwise start an empty one.
		if (world == null)
			world = new World();
	}
}
