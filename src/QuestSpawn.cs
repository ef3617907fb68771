/*
 * Two quest actions that act on the mob manager. QuestSpawn force-spawns one mob of the XML type a
 * set distance in front of the player, and QuestSpawnMobs sets the manager's spawnMobs flag to the
 * XML value.
 */
using UnityEngine;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

public class QuestSpawn : QuestOptionNode
{
	private MOBTypes mobId;
    private float distance;

    public QuestSpawn(QuestXml.Spawn spawnXml)
	{
		mobId = Helper.ParseEnum<MOBTypes>(spawnXml.mob);
        distance = spawnXml.distance;
	}

	public override void Activate()
	{
		QuestManager manager = QuestManager.instance;
		MOBManagement mobManager = manager.mobManager;
		Transform player = manager.player;
		// Example: distance 3 puts the mob three units along the player's facing direction.
		Vector3 position = player.position + player.forward * distance;
		Vector3 angle = player.rotation.eulerAngles;
		// The mob's yaw is the negative of the player's yaw.
		mobManager.ForceSpawn(Helper.Convert(position), mobId, 64, null, Quaternion.Euler(new Vector3(0f, -angle.y, 0f)));
		Debug.Log("QUEST SPAWN: "+mobId);
	}
}

public class QuestSpawnMobs : QuestOptionNode
{
    private bool spawn;

    public QuestSpawnMobs(QuestXml.SpawnMobs spawnMobsXml) : base(spawnMobsXml) { spawn = spawnMobsXml.value; }

    public override void Activate()
    {
        MOBManagement mobManager = QuestManager.instance.mobManager;
        mobManager.spawnMobs = spawn;
        Debug.Log("QUEST SPAWN MOBS: " + spawn);
    }
}
