using UnityEngine;

/// <summary>
/// A loot item that drops with a given chance.
/// </summary>
public class ItemDropLoot : MonoBehaviour {
	[System.Serializable]
	public class LootDrop
	{
		public GameObject prefab;
	}
	
	public LootDrop lootDrop = new LootDrop();
	/// <summary>
	/// The chance of a drop, 0 to 1.
	/// </summary>
	public float chance;
	
	/// <summary>
	/// Rolls the chance; on success drops a copy of the prefab where trans stands.
	/// </summary>
	public bool AttemptDrop(Transform trans)
	{
		if (Random.value < chance)
		{
			Instantiate(lootDrop.prefab, trans.position, Quaternion.identity);
			Debug.Log("LOOT: Dropped " + lootDrop.prefab.name);
			return true;
		}
		return false;
	}
}
