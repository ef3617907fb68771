/*
 * Tracks which world block this object's position falls in each frame and raises EnterBlock
 * whenever that block changes.
 */
using UnityEngine;
using Syravia.BlockWorld;

public class TerrainNavigator: MonoBehaviour {
	public delegate void BlockEnterDelegate(Block block);
	public event BlockEnterDelegate EnterBlock;
	
	public Block block;
	
	public TerrainLoader terrain;
	
	Transform tr;
	
	void Start() {
		tr = transform;
	}
	
	void Update() {
		// Flooring maps -0.5 to -1, so negative coordinates pick the right cell.
		Block newBlock=
			terrain.world[ Mathf.FloorToInt(tr.position.x), Mathf.FloorToInt(tr.position.y), Mathf.FloorToInt(tr.position.z) ];
		
		if (newBlock != block) {
			block = newBlock;
			if(EnterBlock!=null)
				EnterBlock(newBlock);
		}
	}
}
