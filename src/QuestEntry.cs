/*
 * Fills a quest entry from a Quest. On each enable it waits for frame end, then repositions the
 * contents table and starts the scale tween.
 */
using UnityEngine;
using System.Collections;

public class QuestEntry : MonoBehaviour {
	
	public UILabel title;
	public TweenScale tween;
	public GameObject contents;
	
	public void ShowQuest (Quest quest)
	{
		title.text = quest.GetTitle();
		quest.CreateInfo(contents);
	}
	
	void OnEnable ()
	{
		StartCoroutine(Activate());
	}
	
	IEnumerator Activate()
	{
		yield return new WaitForEndOfFrame();
		contents.GetComponent<UITable>().Reposition();
		tween.enabled = true;
	}
}
