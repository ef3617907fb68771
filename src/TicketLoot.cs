/*
 * Rolls ticket and diamond drops at a given transform, and does nothing at all in Gem Explorer
 * mode. The first successful ticket roll on a new calendar day uses the initial table and stores
 * today's date in PlayerPrefs; later rolls that day use the normal table. A diamond roll follows
 * every call that isn't skipped.
 */
using UnityEngine;
using System;
using Syravia.BlockWorld;

public class TicketLoot : MonoBehaviour {
    
	public ItemDropLoot ticketLootInitial;
	public ItemDropLoot ticketLootNormal;
	public ItemDropLoot diamondLoot;
	public static bool initialDropped=false;
	
	public void TryDropTicket(Transform trans){
        if(TerrainLoader.Mode==WorldMode.Mode_Gem_Explorer){
            return;
        }

		// With premium, both ticket tables drop the diamond prefab instead.
		if(IfPremium.Enabled()){
			ticketLootInitial.lootDrop.prefab=diamondLoot.lootDrop.prefab;
			ticketLootNormal.lootDrop.prefab=diamondLoot.lootDrop.prefab;
		}

		DateTime curDate=DateTime.Today.Date;
		Debug.Log("Current Date: "+curDate.ToString());
		string prevDateS=PlayerPrefs.GetString("Ticket Date",string.Empty);
		if(!string.IsNullOrEmpty(prevDateS)){
			DateTime lastDate=DateTime.Parse(prevDateS).Date;
			Debug.Log("Last Date: "+lastDate.ToString());
			// Until the initial drop succeeds the date is not stored, so each roll that day
			// retries the initial table.
			if(curDate.Date!=lastDate.Date){
				if(ticketLootInitial.AttemptDrop(trans)) {
					initialDropped = true;
					PlayerPrefs.SetString("Ticket Date",curDate.ToString());
					if(!IfPremium.Enabled())
						Analytics.LogEvent("Ticket Dropped");
				}
			}
			else
				ticketLootNormal.AttemptDrop(trans);
		}
		else {
			if(ticketLootInitial.AttemptDrop(trans)) {
				initialDropped = true;
				PlayerPrefs.SetString("Ticket Date",curDate.ToString());
				if(!IfPremium.Enabled())
					Analytics.LogEvent("Ticket Dropped");
			}
		}
		
		diamondLoot.AttemptDrop(trans);
	}
}
