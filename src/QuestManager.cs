/*
 * Loads quest definitions from XML, built-in assets first and then user files, and indexes them by
 * NPC and by title. It drives the NPC quest panel: it filters available quests, then shows either
 * a selection menu or a single quest, and on close it destroys the generated UI. Awake turns the
 * inspector Reference lists into static id tables that the static Find methods read. At start it
 * runs the tutorial and keeps a quest wizard near the player until the tutorial completes. Active
 * quests sit in a set whose size feeds the counter label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

public class QuestManager : MonoBehaviour {
	
	public static QuestManager instance = null;
	
	public TextAsset[] availableQuests;
	public Transform player;
	public PlayerHealth health;
	public Experience playerExp;
	public Inventory settings;
	public InventoryCollector collector;
	public TouchControl control;
	public CharacterMotor motor;
	public TerrainLoader terrain;
	public GameObject contents;
	public GameObject menuPrefab;
	public Attention attention;
	public UIQuestsStorage questList;
	public UILabel questCount;
	public UILabel questContent;
	public UIQuestStretch questStretch;
	public UISlicedSprite background;
	public UISlicedSprite npcSprite;
	public UILabel npcNameLabel;
	public GameObject imagePrefab;
	public GameObject labelPrefab;
	public GameObject itemPrefab;
	public GameObject colPrefab;
	public GameObject rowPrefab;
	public GameObject infoLabelPrefab;
	
	public GameObject rewardsPrefab;
	public GameObject[] rewardsTitlePrefabs;
	public GameObject rewardsExpPrefab;
	public GameObject rewardsItemPrefab;
	public RecipeItemDescription itemDesc;
	public GameObject[] rewardsRecipePrefabs;
	
	public GameObject[] recipePrefabs;
	
	[System.Serializable]
	public class Reference
	{
		public string id;
		public GameObject parent;
	}
	
	public List<Reference> imageLocations;
	/// <summary>
	/// The Find methods rely on Awake having filled these tables. A table whose list was empty
	/// keeps its previous value.
	/// </summary>
	static Dictionary<string, GameObject> locations;
	
	public List<Reference> windowLocations;
	static Dictionary<string, GameObject> windows;
	
	public List<Reference> buttonLocations;
	static Dictionary<string, UIButtonColor> buttons;
	
	public List<Reference> craftLocations;
	static Dictionary<string, CraftingOutputSlot> crafts;
	
	public List<Reference> functionLocations;
	static Dictionary<string, GameObject> functions;
	
	/// <summary>
	/// Filled only by the first Awake that finds it null, then reused.
	/// </summary>
	static UIAtlas[] atlasDatabase;
	
	/// <summary>
	/// Lists keep load order. With a duplicate title, questsTitle keeps the later quest, while both
	/// stay in questsNPC.
	/// </summary>
	public Dictionary<string, List<Quest>> questsNPC = new Dictionary<string, List<Quest>>();
	public Dictionary<string, Quest> questsTitle = new Dictionary<string, Quest>();
	public HashSet<Quest> activeQuests = new HashSet<Quest>();
	/// <summary>
	/// Holds the objects that ClearPrefabs destroys.
	/// </summary>
	public List<GameObject> generatedPrefabs = new List<GameObject>();
	[System.NonSerialized]
	public int optionIndex = 0;
	public GameObject[] options;
	public GameObject purchaseButton;
	public UILabel purchaseCost;
	public AudioClip purchaseSound;

    public int maxCustomExp;
    public string[] invalidCustomRewardItems;

	public event System.Action OnQuestComplete;
	[System.NonSerialized]
	public bool activateOptions = true;
	
	[System.NonSerialized]
	public Quest currentQuest;
	
	public MOBManagement mobManager;
	public NPCStore store;
	public StoreInventory storeInv;
	GameObject mobWizard;
	
	[System.NonSerialized]
	public bool showWindow = false, closeWindow = false;
	
	/// <summary>
	/// User files load after built-ins. If both define "Tutorial", questsTitle points at the user's
	/// quest and StartTutorial uses that one.
	/// </summary>
	public Quest AddQuest(QuestXml questXml, bool custom = false)
	{
		var quest = new Quest (questXml, custom);
		
		if (!questsNPC.ContainsKey(questXml.npc))
		{
			questsNPC[questXml.npc] = new List<Quest>();
		}
		
		questsNPC[questXml.npc].Add(quest);
		questsTitle[questXml.title] = quest;
		return quest;
	}
	
	public void AddBuiltinQuests (XmlSerializer serial)
	{
		foreach (var file in availableQuests)
		{
			if (file != null)
			{
				// Exceptions here are not caught, unlike the per-file catch for user quests.
				AddQuest(serial.Deserialize(new StringReader(file.text)) as QuestXml);
			}
		}
	}
	
	public void AddUserQuests (XmlSerializer serial, string folder)
	{
		Debug.Log("Loading quests from folder " + folder);
		// A missing folder just means no user quests after the log line.
		if (!Directory.Exists(folder)) return;
		foreach (string fileName in Directory.GetFiles(folder, "*.xml"))
		{
			// Failures from reading, deserializing or AddQuest are logged and that file is
			// skipped; the next file still loads.
			try
			{
				using (StreamReader reader = new StreamReader(fileName))
				{
					AddQuest(serial.Deserialize (reader) as QuestXml, true);
				}
			}
			catch (System.Exception e)
			{
				Debug.LogError ("Unable to load user quest from file " + fileName);
				Debug.LogError(e, this);
			}
		}
	}
	
	void Awake ()
	{
		// When Kill returns true, setup stops, so instance and the lookup tables stay unset.
		if (IfNotCreative.Kill(gameObject)) return;
		
		instance = this;
		
		if (atlasDatabase == null)
		{
			atlasDatabase = Resources.FindObjectsOfTypeAll(typeof(UIAtlas)) as UIAtlas[];
		}
		
		// Each call nulls its inspector list afterwards, so the lists are usable only once.
		InitReference(ref imageLocations, ref locations);
		InitReference(ref windowLocations, ref windows);
		InitReferenceComponent<UIButtonColor>(ref buttonLocations, ref buttons);
		InitReferenceComponent<CraftingOutputSlot>(ref craftLocations, ref crafts);
		InitReference(ref functionLocations, ref functions);
	}
	
	void OnEnable ()
	{
		// Runs after Awake and on every re-enable, re-registering this instance.
		instance = this;
	}
	
	void OnDestroy ()
	{
		// Only quests reachable through questsTitle receive OnDestroy.
		foreach (var quest in questsTitle)
		{
			quest.Value.OnDestroy();
		}
		
		instance = null;
	}
	
	void Start()
	{
		StartCoroutine(StartTutorial());
	}
	
	IEnumerator StartTutorial()
	{
		yield return new WaitForEndOfFrame();
		// Built-in quests are added before user quests, and both before any active quest is
		// started.
		var serial = new XmlSerializer(typeof(QuestXml));
		AddBuiltinQuests(serial);
		AddUserQuests(serial, "/sdcard/BlockStory/recipe");
		
		foreach (var quest in activeQuests)
		{
			quest.Start();
		}
		
		// Waits until the inventory window is closed before the tutorial can take over.
		while (settings.isWindowOpen())
		{
			yield return new WaitForEndOfFrame();
		}
		
		Quest tutorial = null;
		if (questsTitle.TryGetValue("Tutorial", out tutorial))
		{
			// A "#start" step plays the full intro. Any other step except "#end" only restarts the
			// wizard loop.
			if (tutorial.StepID == "#start")
			{
				// Input is blocked, three damage sounds play one second apart, the wizard loop
				// starts after about 2 s, and input returns after about 3 s.
				settings.KillGUI();
				settings.KillPlayerController();
				UICustomCursor.current.Locked = false;
				Inventory.allowInput = false;
				ShowQuest(tutorial);
				var health = player.GetComponent<PlayerHealth>();
				yield return new WaitForSeconds(1);
				health.PlayDamageSound(4);
				yield return new WaitForSeconds(1);
				health.PlayDamageSound(0);
				yield return new WaitForSeconds(1);
				StartCoroutine(TeleportWizard(tutorial));
				health.PlayDamageSound(3);
				yield return new WaitForSeconds(1);
				Inventory.allowInput = true;
			}
			else if (tutorial.StepID != "#end")
			{
				StartCoroutine(TeleportWizard(tutorial));
			}
		}
		else
		{
			Debug.LogWarning("QUEST MANAGER: No Tutorial available");
		}
	}
	
	void SpawnWizard(Vector3 pos)
	{
		// The int casts truncate toward zero, so 3.9 becomes 3 and -0.5 becomes 0. SetWizard is
		// passed as the callback that records the spawned mob.
		mobManager.ForceSpawn(new Vector3i((int) pos.x, (int) pos.y, (int) pos.z), Blocksters.Terrain.chunk.MOBTypes.quest_wizard, 10, SetWizard, Quaternion.Euler(Vector3.zero));
	}
	
	void SetWizard(GameObject monster)
	{
		mobWizard = monster;
	}
	
	/// <summary>
	/// Loops every 10 s until the quest completes. A missing wizard is spawned 2 units ahead during
	/// "#start", otherwise at a random point 10 to 15 units away horizontally. A wizard 12 units
	/// off (144 &gt; 100 squared) is teleported to a spawn position found near a fresh random
	/// point.
	/// </summary>
	IEnumerator TeleportWizard(Quest quest)
	{
		while (!quest.IsComplete())
		{
			if (mobWizard == null)
			{
				if (quest.StepID == "#start")
				{
					SpawnWizard(player.localPosition + player.forward * 2);
				}
				else
				{
					Vector2 dir = Random.insideUnitCircle.normalized * Random.Range(10f,15f);
					SpawnWizard(player.localPosition + new Vector3(dir.x, 0, dir.y));
				}
			}
			else if ((player.localPosition - mobWizard.transform.localPosition).sqrMagnitude > 100)
			{
				Vector2 dir = Random.insideUnitCircle.normalized * Random.Range(10f,15f);
				Vector3 pos = player.localPosition + new Vector3(dir.x, 0, dir.y);
				Vector3i spawnPos = mobManager.FindSpawnPosition(new Vector3i((int) pos.x, (int) pos.y, (int) pos.z), Blocksters.Terrain.chunk.MOBTypes.quest_wizard, 10);
				mobWizard.GetComponent<BehaviourController>().TeleportTo(new Vector3(spawnPos.X, spawnPos.Y, spawnPos.Z));
			}
			
			yield return new WaitForSeconds(10);
		}
	}
	
	/// <summary>
	/// Each active quest saves before the character prefs are written.
	/// </summary>
	public void SaveActiveQuests()
	{
		foreach (var quest in activeQuests)
		{
			quest.Save();
		}
		
		CharPrefs.Current().Save();
	}
	
	void InitReference(ref List<Reference> references, ref Dictionary<string, GameObject> table)
	{
		// Duplicate ids resolve to the last entry. An empty list leaves the table untouched.
		if (references.Count > 0)
		{
			table = new Dictionary<string, GameObject>();
			foreach (var reference in references)
			{
				table[reference.id] = reference.parent;
			}
		}
		references = null;
	}
	
	void InitReferenceComponent<T>(ref List<Reference> references, ref Dictionary<string, T> table) where T : Component
	{
		if (references.Count > 0)
		{
			table = new Dictionary<string, T>();
			foreach (var reference in references)
			{
				// A parent without a T component stores the null that GetComponent returns.
				table[reference.id] = reference.parent.GetComponent<T>();
			}
		}
		references = null;
	}
	
	public void ClearPrefabs ()
	{
		foreach (var go in generatedPrefabs)
		{
			// Destroys immediately so the old entries are gone before new ones are built in the
			// same frame.
			DestroyImmediate(go);
		}
		generatedPrefabs.Clear();
	}
	
	public static GameObject FindLocation(string id)
	{
		// Null or empty ids return null silently. Unknown ids log a warning and return null.
		if (string.IsNullOrEmpty(id)) return null;
		GameObject loc = null;
		if (!locations.TryGetValue(id, out loc))
		{
			Debug.LogWarning("QUEST MANAGER: Invalid location " + id);
		}
		return loc;
	}
	
	public static GameObject FindWindow(string id)
	{
		if (string.IsNullOrEmpty(id)) return null;
		GameObject loc = null;
		if (!windows.TryGetValue(id, out loc))
		{
			Debug.LogWarning("QUEST MANAGER: Invalid window " + id);
		}
		return loc;
	}
	
	public static UIButtonColor FindButton(string id)
	{
		if (string.IsNullOrEmpty(id)) return null;
		UIButtonColor loc = null;
		if (!buttons.TryGetValue(id, out loc))
		{
			Debug.LogWarning("QUEST MANAGER: Invalid button " + id);
		}
		return loc;
	}
	
	public static CraftingOutputSlot FindCraft(string id)
	{
		if (string.IsNullOrEmpty(id)) return null;
		CraftingOutputSlot loc = null;
		if (!crafts.TryGetValue(id, out loc))
		{
			Debug.LogWarning("QUEST MANAGER: Invalid craft " + id);
		}
		return loc;
	}
	
	public static UIAtlas FindAtlas(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		
		// Linear scan by name; the first match wins.
		foreach (var atlas in atlasDatabase)
		{
			if (atlas.name == name)
			{
				return atlas;
			}
		}
			
		
		Debug.LogWarning("QUEST MANAGER: Invalid atlas " + name);
		return null;
	}
	
	public static GameObject FindFunction(string id)
	{
		if (string.IsNullOrEmpty(id)) return null;
		GameObject loc = null;
		if (!functions.TryGetValue(id, out loc))
		{
			Debug.LogWarning("QUEST MANAGER: Invalid function " + id);
		}
		return loc;
	}
	
	public bool QuestAvailable (Quest quest)
	{
        if (quest.IsComplete())
		{
			return false;
		}
		
		// Dependencies are checked only while the quest is inactive, so an active quest stays
		// available. Every dependency must Verify.
		if (quest.dependency != null && !quest.isActive)
		{
			foreach (var d in quest.dependency)
			{
				if (!d.Verify())
				{
					return false;
				}
			}
		}
		
		return true;
	}
	
	public void ShowPanel ()
	{
		// If the panel is already open, this only re-enables its camera.
		if (!WindowOpen())
		{
			StartCoroutine(_ShowPanel());
		}
		else
		{
			SetCamera(true);
		}
	}
	
	IEnumerator _ShowPanel ()
	{
		// The camera stays off while the panel opens. The panel is resized once immediately and
		// again a frame later with the camera on.
		SetCamera(false);
		yield return new WaitForEndOfFrame();
		closeWindow = false;
		settings.ShowQuestPanelNPC();
		ResizePanel();
		yield return new WaitForEndOfFrame();
		SetCamera(true);
		ResizePanel();
	}
	
	public void ClosePanel ()
	{
		// Does nothing when the panel is closed.
		if (WindowOpen())
		{
			activeQuestObject = null;
			currentQuest = null;
			showWindow = false;
			settings.GameMode();
			ResetOptions();
			ClearPrefabs();
			DisableTextContent();
		}
	}
	
	public void SetPanel (bool toggle)
	{
		settings.questNPCGameObject.SetActive(toggle);
	}

	public void SetCamera (bool toggle)
	{
		settings.questNPCGameObject.camera.enabled = toggle;
	}
	
	public void ResetOptions ()
	{
		foreach (var obj in options)
		{
			obj.SetActive(false);
		}
		optionIndex = 0;
	}

	public void ResizePanel ()
	{
		questStretch.Resize();
	}
	
	public void ShowTextContent ()
	{
		if (!string.IsNullOrEmpty(questContent.text))
		{
			questContent.gameObject.SetActive(true);
		}
	}
	
	public void DisableTextContent ()
	{
		questContent.gameObject.SetActive(false);
	}
	
	public bool WindowOpen()
	{
		return settings.questNPCGameObject.activeInHierarchy;
	}
	
	public GameObject activeQuestObject { get; protected set; }
	
	List<Quest> currentShowQuests = new List<Quest>();
	/// <summary>
	/// With no available quests, nothing changes, including activeQuestObject. One quest is shown
	/// directly; several build one menu entry each.
	/// </summary>
	public void ShowQuests (List<Quest> quests, string npcName, GameObject active = null)
	{
		currentShowQuests.Clear();
		foreach (var quest in quests)
		{
			if (QuestAvailable(quest))
			{
				currentShowQuests.Add(quest);
			}
		}
		
		if (currentShowQuests.Count > 0)
		{
			var first = currentShowQuests[0];
			// Because npcName is filled from the first quest here, ShowQuest's T.Mobs fallback is
			// not reached from this path.
			npcName = string.IsNullOrEmpty(npcName) ? first.npc : npcName;
			
			activeQuestObject = active;
			if (currentShowQuests.Count > 1)
			{
				npcSprite.spriteName = first.npc;
				npcNameLabel.text = npcName;
				foreach (var quest in currentShowQuests)
				{
					var go = Instantiate(menuPrefab) as GameObject;
					QuestTransform.Set(go, contents);
					var menu = go.GetComponent<QuestMenuSelect>();
					menu.quest = quest;
					menu.title.text = quest.GetTitle();
					generatedPrefabs.Add(go);
				}
				ShowPanel();
				ResizePanel();
			}
			else
			{
				ShowQuest(first, npcName);
			}
		}
	}
	
	public void ShowQuest(Quest quest, string npcName = null)
	{
		// Previous options, prefabs and text are cleared before the new quest calls Start and then
		// Activate. The analytics event reads "title @ step".
		currentQuest = quest;
		ResetOptions();
		ClearPrefabs();
		DisableTextContent();
		attention.enabled = false;
		npcSprite.spriteName = quest.npc;
		npcNameLabel.text = string.IsNullOrEmpty(npcName) ? T.Mobs(quest.npc) : npcName;
		showWindow = true;
		closeWindow = false;
		Analytics.LogEvent(quest.title + " @ " + quest.StepID);
		quest.Start();
		quest.Activate();
	}
	
	public void CompleteQuest (Quest quest)
	{
		// Removes the quest from the active set, then raises OnQuestComplete.
		RemoveActiveQuest(quest);
		CheckAvailable();
	}
	
	public void CheckAvailable ()
	{
		if (OnQuestComplete != null)
			OnQuestComplete();
	}
	
	void OnQuestButton()
	{
		attention.enabled = false;
		settings.ShowQuestPanel();
	}
	
	public void AddActiveQuest (Quest quest)
	{
		// HashSet.Add returns false for a quest already present, so the count is refreshed only on
		// a real insertion.
		if (QuestAvailable(quest) && activeQuests.Add(quest))
		{
			SetQuestCount();
		}
	}
	
	public void RemoveActiveQuest (Quest quest)
	{
		// isActive is cleared and the count refreshed even when the quest was not in the set.
		activeQuests.Remove(quest);
		quest.isActive = false;
		SetQuestCount();
	}
	
	void SetQuestCount ()
	{
		// At zero the label is blank rather than "0".
		questCount.text = activeQuests.Count > 0 ? activeQuests.Count.ToString() : string.Empty;
	}
}
