/*
 * Action that plays a teleport effect on the manager's active quest object and destroys that
 * object half a second later.
 */
using UnityEngine;
using System.Collections;

public class QuestTeleport : QuestOptionNode
{

    public QuestTeleport()
    {
    }

    public override void Activate()
    {
        QuestManager manager = QuestManager.instance;
        manager.StartCoroutine(SpawnTeleport(manager));
    }

    private IEnumerator SpawnTeleport(QuestManager manager)
    {
        if (manager.activeQuestObject != null)
        {
            BehaviourController controller = manager.activeQuestObject.GetComponent<BehaviourController>();
            if (controller != null)
            {
                controller.SpawnTeleportEffect();
                // The object is captured before the wait, and the null check relies on Unity's
                // destroyed-object comparison; objects without a BehaviourController are left in
                // place.
                GameObject obj = manager.activeQuestObject;
                yield return new WaitForSeconds(0.5f);
                if (obj != null)
                    GameObject.Destroy(obj);
            }
        }
    }
}
