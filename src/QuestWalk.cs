/*
 * Movement check that completes once the player moves horizontally faster than one unit per
 * second, polled each frame by a single coroutine.
 */
using UnityEngine;
using System.Collections;

public class QuestWalk : QuestMovement
{
    public QuestWalk(QuestXml.Walk walksXml, Quest quest)
        : base(walksXml, quest)
    {
    }

    public override void Start()
    {
        if (isChecking)
            return;
        isChecking = true;
    	QuestManager.instance.StartCoroutine(CheckWalking()); 
    }
    
    private IEnumerator CheckWalking()
    {
    	CharacterMotor.CharacterMotorMovement movement = QuestManager.instance.motor.movement;
    	while(true)
    	{
    		Vector3 velocity = movement.velocity;
    		// Squared speed avoids a square root. For example, x 0.8 and z 0.8 give 1.28 and pass,
    		// while 0.6 and 0.6 give 0.72; vertical motion is ignored.
    		if((velocity.x * velocity.x + velocity.z * velocity.z) > 1f)
    			break;
    		yield return new WaitForEndOfFrame();
    	}
        isComplete = true;
        Debug.Log("QUEST WALK: Complete");
    }
}
