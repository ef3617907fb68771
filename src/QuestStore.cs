/*
 * Action that opens the NPC store. The first time, it fills the store with random items and one
 * random cost value between min and max; later activations reuse the stored items.
 */
using UnityEngine;

public class QuestStore : QuestOptionNode
{
    private float costMin;
    private float costMax;

    public QuestStore(QuestXml.Store storeXml)
    {
        costMin = storeXml.min;
        costMax = storeXml.max;
    }

    public override void Activate()
    {
        QuestManager manager = QuestManager.instance;
        StoreInventory inventory = manager.storeInv;
        NPCStore store = manager.store;
        if (store.GetItems() == null)
            store.SetItems(inventory.GetRandomItems(inventory.storeItems.Count), Random.Range(costMin, costMax));
        inventory.SetStoreItems(store.GetItems());
        manager.settings.ShowStoreNPC();
    }
}
