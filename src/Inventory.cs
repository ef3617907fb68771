using UnityEngine;

/// <summary>
/// Switches between the game and the windows (quest dialog, quest journal, NPC store): one window
/// at a time, with the HUD and player controls hidden while it is open.
/// </summary>
public class Inventory : MonoBehaviour {
	
	public static bool allowInput = true;
	
	public GameObject questNPCGameObject;
	public GameObject questsWindow;
	public GameObject storeWindow;
	public GameObject hud;
	public GameObject playerControls;
	
	public void ShowQuestPanelNPC ()
	{
		ShowWindow(questNPCGameObject);
	}
	
	public void ShowQuestPanel ()
	{
		ShowWindow(questsWindow);
	}
	
	public void ShowStoreNPC ()
	{
		ShowWindow(storeWindow);
	}
	
	public bool isWindowOpen ()
	{
		return IsActive(questNPCGameObject) || IsActive(questsWindow) || IsActive(storeWindow);
	}
	
	/// <summary>
	/// Closes every window and brings back the HUD and player controls.
	/// </summary>
	public void GameMode ()
	{
		SetActive(questNPCGameObject, false);
		SetActive(questsWindow, false);
		SetActive(storeWindow, false);
		SetActive(hud, true);
		SetActive(playerControls, true);
		Debug.Log("INVENTORY: Game mode");
	}
	
	public void KillGUI ()
	{
		SetActive(hud, false);
	}
	
	public void KillPlayerController ()
	{
		SetActive(playerControls, false);
	}
	
	void ShowWindow (GameObject window)
	{
		SetActive(questNPCGameObject, window == questNPCGameObject);
		SetActive(questsWindow, window == questsWindow);
		SetActive(storeWindow, window == storeWindow);
		KillGUI();
		KillPlayerController();
		Debug.Log("INVENTORY: Showing " + window.name);
	}
	
	static bool IsActive (GameObject go)
	{
		return go != null && go.activeSelf;
	}
	
	static void SetActive (GameObject go, bool active)
	{
		if (go != null)
			go.SetActive(active);
	}
}
