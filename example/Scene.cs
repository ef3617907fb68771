/*
 * Builds the whole object tree in one pass. Make creates the root and a separate prefab holder,
 * then hangs every object under them through the Obj and Add helpers and wires fields between
 * components. Some steps depend on earlier ones: Purchase needs stats, and Loot needs ticketLoot.
 * Build turns the root on only after Make returns. The public fields keep handles that Program
 * uses after the build.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Blocksters.Terrain;

/// <summary>
/// The one scene, built as a scene load would: every object is made and wired while inactive
/// under the "Scene" root, then the root is activated. Prefabs stay under an inactive holder.
/// </summary>
public class Scene
{
	/// <summary>
	/// Make fills these and they stay valid after Build; Program's walk command sets
	/// motor.movement.velocity, so motor must be the player's CharacterMotor.
	/// </summary>
	public GameObject root, prefabs, player;
	public CharacterMotor motor;
	public CharacterAttributeList attributes;
	public InventoryCollector collector;
	public TerrainNavigator navigator;
	public TerrainLoader terrain;
	public Inventory inventory;
	public QuestManager quests;
	public MasterDatabase master;
	public StatsCollector stats;
	public TicketTool ticketTool;
	public WatchVideo watchVideo;
	public TicketLoot ticketLoot;
	public InputAction inputAction;

	public static Scene Build()
	{
		var scene = new Scene();
		scene.Make();
		// Objects made with active false keep their own flag off, so they stay hidden after the
		// root turns on.
		scene.root.SetActive(true);
		return scene;
	}

	/// <summary>
	/// With no parent the object goes under root, so root must exist before the first call, which
	/// is why Make creates it first. The active flag is the object's own: under the inactive root
	/// an active object is not yet active in the hierarchy.
	/// </summary>
	GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.parent = (parent ?? root).transform;
		go.SetActive(active);
		return go;
	}

	T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	UILabel Label(string name, GameObject parent)
	{
		return Add<UILabel>(name, parent);
	}

	/// <summary>
	/// Children of the inactive holder never become active in the hierarchy, so Program.Find, which
	/// searches only active objects, cannot reach a prefab.
	/// </summary>
	GameObject Prefab(string name)
	{
		return Obj(name, prefabs);
	}

	static QuestManager.Reference Ref(string id, GameObject parent)
	{
		return new QuestManager.Reference { id = id, parent = parent };
	}

	void Make()
	{
		root = new GameObject("Scene");
		root.SetActive(false);
		// Made with new GameObject rather than Obj, so the holder sits outside root and stays
		// inactive when Build activates the root.
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);

		var atlas = Add<UIAtlas>("Icons");
		var mainCamera = Obj("MainCamera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		Add<UICustomCursor>("Cursor");
		var notify = Obj("Notify").AddComponent<Notify>();
		notify.label = Label("Notification", notify.gameObject);

		// The world: a strip of acid east of the spawn, and the timed crafts saved in it (one ended).
		terrain = Add<TerrainLoader>("Terrain");
		// Blocks at x 3, 4 and 5 (y 1, z 0); from the player's start at x 0.5 the nearest is 2.5
		// units away along x.
		terrain.world = new World();
		for (int x = 3; x <= 5; x++)
			terrain.world[x, 1, 0] = new Block(BlockTypes.Acid);
		// The lists say where each station has a craft. Each craft's end time is stored under the
		// station object's name, a space and its position, the key
		// CraftingOutputSlot.RestoreNotification builds, so the object names Furnace, Cauldron and
		// Anvil below must match.
		var saved = new MasterDatabase.WorldData();
		saved.furnace = new List<Vector3i> { new Vector3i(4, 0, 2) };
		saved.cauldron = new List<Vector3i> { new Vector3i(2, 0, 4) };
		saved.anvil = new List<Vector3i> { new Vector3i(6, 0, 2), new Vector3i(8, 0, 2) };
		terrain.world.SetData("Timed Crafting", saved);
		// End times are relative to build time. The furnace ends in 30 s, the cauldron in 20 s and
		// the anvil at (8, 0, 2) in 40 s; the anvil at (6, 0, 2) ended a minute ago.
		// RestoreNotification sends an end not later than now down the remove path; a later end
		// adds a message due at Time.time plus about 30 s for the furnace.
		terrain.world.SetData("Furnace (4, 0, 2)", DateTime.Now.AddSeconds(30));
		terrain.world.SetData("Cauldron (2, 0, 4)", DateTime.Now.AddSeconds(20));
		terrain.world.SetData("Anvil (6, 0, 2)", DateTime.Now.AddMinutes(-1));
		terrain.world.SetData("Anvil (8, 0, 2)", DateTime.Now.AddSeconds(40));

		// Items
		var database = Add<InvDatabase>("ItemDatabase");
		// This order fixes the indices used below: 0 Torch, 1 Diamond, 2 Bread, 3 Ticket.
		foreach (var item in new[] { "Torch", "Diamond", "Bread", "Ticket" })
			database.items.Add(new InvBaseItem { name = item, itemName = item, iconAtlas = atlas, iconName = item });

		// The player, holding a ticket
		player = Obj("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(0.5f, 1, 0.5f);
		attributes = player.AddComponent<CharacterAttributeList>();
		var health = player.AddComponent<PlayerHealth>();
		health.attributes = attributes;
		// Range(1, 5) yields 1 to 5, giving five clips, Hurt1 to Hurt5.
		health.damageSounds = Enumerable.Range(1, 5).Select(i => new AudioClip("Hurt" + i)).ToArray();
		// The spawn point is a child of root, not of the player, so it keeps the starting position
		// when the player moves.
		health.spawnPoint = Obj("SpawnPoint").transform;
		health.spawnPoint.position = player.transform.position;
		var experience = player.AddComponent<Experience>();
		motor = player.AddComponent<CharacterMotor>();
		collector = player.AddComponent<InventoryCollector>();
		collector.items.Add(new InvGameItem(database.items[3]) { count = 1 });
		var equipment = player.AddComponent<InvEquipment>();
		navigator = player.AddComponent<TerrainNavigator>();
		navigator.terrain = terrain;

		// Windows
		inventory = Add<Inventory>("Inventory");
		var hud = Obj("HUD");
		var controls = Obj("Controls");
		controls.AddComponent<TouchControl>();
		// The dialog, journal and store are created inactive, so they stay hidden after Build
		// until something turns them on; Inventory receives their handles below.
		var dialog = Obj("QuestDialog", null, false);
		dialog.AddComponent<Camera>();
		var journal = Obj("Journal", null, false);
		var store = Obj("Store", null, false);
		inventory.questNPCGameObject = dialog;
		inventory.questsWindow = journal;
		inventory.storeWindow = store;
		inventory.hud = hud;
		inventory.playerControls = controls;

		// The quest manager and its dialog
		quests = Add<QuestManager>("QuestManager");
		// Reads every .xml file in the Quests folder beside the program, sorted by path so the
		// order is fixed, and names each asset after its file without extension.
		// Directory.GetFiles throws when the folder is missing, so the build fails without it.
		quests.availableQuests = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Quests"), "*.xml")
			.OrderBy(f => f).Select(f => new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
		quests.player = player.transform;
		quests.health = health;
		quests.playerExp = experience;
		quests.settings = inventory;
		quests.collector = collector;
		quests.control = controls.GetComponent<TouchControl>();
		quests.motor = motor;
		quests.terrain = terrain;
		quests.contents = Obj("QuestContents", dialog);
		quests.npcSprite = Add<UISlicedSprite>("NPCPortrait", dialog);
		quests.npcNameLabel = Label("NPCName", dialog);
		quests.questContent = Label("QuestText", dialog);
		quests.background = Add<UISlicedSprite>("DialogBackground", dialog);
		quests.questStretch = dialog.AddComponent<UIQuestStretch>();
		quests.questStretch.content = quests.questContent;
		quests.questStretch.background = quests.background;
		// Three answer slots, each created inactive, so Program.Find cannot target them until they
		// are shown. Each has a QuestOptionMessage whose label is the UILabel on the same object.
		quests.options = new GameObject[3];
		for (int i = 0; i < quests.options.Length; i++)
		{
			var option = Obj("Option" + (i + 1), dialog, false);
			option.AddComponent<QuestOptionMessage>().label = option.AddComponent<UILabel>();
			option.AddComponent<UIButtonMessage>();
			quests.options[i] = option;
		}
		var menu = Prefab("MenuEntry");
		menu.AddComponent<QuestMenuSelect>().title = Label("MenuTitle", menu);
		quests.menuPrefab = menu;
		quests.infoLabelPrefab = Prefab("InfoLabel");
		quests.infoLabelPrefab.AddComponent<UILabel>();
		// Inactive under root, so it starts hidden; the quest manager and the HUD item display
		// share this one description.
		var description = Add<RecipeItemDescription>("ItemDescription", null, false);
		description.nameLabel = Label("ItemName", description.gameObject);
		description.icon = Add<UISprite>("ItemIcon", description.gameObject);
		quests.itemDesc = description;
		quests.maxCustomExp = 200;
		quests.invalidCustomRewardItems = new[] { "Diamond" };

		// The HUD: quest count, the journal button and its attention marker, the ticket button, an item
		quests.questCount = Label("QuestCount", hud);
		var questButton = Obj("QuestButton", hud);
		questButton.AddComponent<UIButton>();
		// Configured to send OnQuestButton to the quest manager's object when the button is
		// clicked.
		var click = questButton.AddComponent<UIButtonMessage>();
		click.target = quests.gameObject;
		click.functionName = "OnQuestButton";
		quests.attention = Add<Attention>("QuestAlert", hud);
		// Starting disabled keeps Screen.Print quiet at first, because it treats an unseen marker
		// as off and prints only when that changes.
		quests.attention.enabled = false;
		// Created inactive; TicketTool receives it as useButton further down.
		var ticketButton = Obj("TicketButton", hud, false);
		var itemDisplay = Add<QuestItemDisplay>("ItemDisplay", hud);
		itemDisplay.icon = Add<UISprite>("ItemDisplayIcon", itemDisplay.gameObject);
		itemDisplay.count = Label("ItemDisplayCount", itemDisplay.gameObject);
		itemDisplay.color = Color.white;
		// Index 2 is Bread, shown with a count of 3.
		itemDisplay.item = new InvGameItem(database.items[2]) { count = 3 };
		itemDisplay.info = description;

		// The journal
		quests.questList = journal.AddComponent<UIQuestsStorage>();
		quests.questList.table = Obj("JournalTable", journal);
		quests.questList.table.AddComponent<UITable>();
		var entry = Prefab("QuestEntry");
		var questEntry = entry.AddComponent<QuestEntry>();
		questEntry.title = Label("EntryTitle", entry);
		questEntry.tween = entry.AddComponent<TweenScale>();
		questEntry.tween.enabled = false;
		questEntry.contents = Obj("EntryContents", entry);
		questEntry.contents.AddComponent<UITable>();
		quests.questList.entryPrefab = entry;

		// The store
		quests.store = store.AddComponent<NPCStore>();
		quests.storeInv = store.AddComponent<StoreInventory>();
		quests.storeInv.itemsLabel = Label("StoreItems", store);
		// Stocks one of each item except Diamond: Torch, Bread and Ticket.
		foreach (var item in database.items.Where(i => i.name != "Diamond"))
			quests.storeInv.storeItems.Add(new InvGameItem(item) { count = 1 });

		// Mobs: one prefab for each MOBTypes value; the NPCs can be talked to and teleport
		var effect = Prefab("TeleportEffect");
		quests.mobManager = Add<MOBManagement>("Mobs");
		quests.mobManager.terrain = terrain;
		// Select(Prefab) makes the five prefabs in this order, so index 3 is Wizard and index 4 is
		// Merchant, the two NPCs handled below.
		quests.mobManager.prefabs = new[] { "Zombie", "Skeleton", "Spider", "Wizard", "Merchant" }.Select(Prefab).ToArray();
		foreach (var npc in new[] { quests.mobManager.prefabs[3], quests.mobManager.prefabs[4] })
		{
			npc.AddComponent<NPCButton>().npc = npc.name;
			npc.AddComponent<BehaviourController>().teleportEffectPrefab = effect;
		}
		// Components are added to the prefabs in the loop above first, so each copy made here
		// carries them; both copies stand at (-4, 1, 3).
		foreach (var npc in new[] { quests.mobManager.prefabs[3], quests.mobManager.prefabs[4] })
		{
			var standing = (GameObject) UnityEngine.Object.Instantiate(npc, new Vector3(-4, 1, 3), Quaternion.identity);
			// Instantiate names a copy after its source with (Clone) appended. The name is reset
			// so Program.Find matches Wizard or Merchant, and the copy then joins the scene under
			// root.
			standing.name = npc.name;
			standing.transform.parent = root.transform;
		}

		// Timed crafting stations
		master = Add<MasterDatabase>("MasterDatabase");
		master.terrain = terrain;
		// CalculateNotification picks the furnace table only when the slot equals furnaceOutput,
		// and the object name becomes the station part of the world data key. Each slot must stay
		// on its matching object.
		master.furnaceOutput = Add<CraftingOutputSlotSpeedUp>("Furnace");
		// Only the furnace gets a recipe, Iron Sword.
		master.furnaceOutput.recipeManager.recipes.Add(new Recipe { name = "Iron Sword" });
		master.furnaceExperiment = master.furnaceOutput.gameObject.AddComponent<RecipeExperimentManager>();
		master.cauldronOutput = Add<CraftingOutputSlotSpeedUp>("Cauldron");
		master.cauldronExperiment = master.cauldronOutput.gameObject.AddComponent<RecipeExperimentManager>();
		master.anvilOutput = Add<RepairSlot>("Anvil");
		master.anvilExperiment = master.anvilOutput.gameObject.AddComponent<RecipeExperimentManager>();

		// The skills screen
		var skillsCamera = Obj("SkillsCamera");
		stats = skillsCamera.AddComponent<StatsCollector>();
		var diamonds = skillsCamera.AddComponent<DiamondManager>();
		diamonds.moreDiamondsWindow = Obj("MoreDiamonds", null, false);
		stats.skillsCamera = skillsCamera;
		stats.health = health;
		stats.attributes = attributes;
		stats.experience = experience;
		// Experience.AddjustCurrentExperience calls stats.CalculateSkillPoints on every gain, so
		// this back link must be set.
		experience.stats = stats;
		stats.time = Add<DayTimeManager>("DayTime");
		stats.equipment = equipment;
		stats.talents = Add<TalentRoot>("Talents");
		stats.talents.attributes = attributes;
		// One talent, adding 5 to Health.
		stats.talents.talents.Add(new TalentRoot.Talent { stat = InvStat.Identifier.Health, bonus = 5 });
		stats.healthStats = Label("HealthStats", skillsCamera);
		stats.manaStats = Label("ManaStats", skillsCamera);
		stats.breathStats = Label("BreathStats", skillsCamera);
		stats.swordAttackStats = Label("SwordStats", skillsCamera);
		stats.magicAttackStats = Label("MagicStats", skillsCamera);
		stats.bowStats = Label("BowStats", skillsCamera);
		stats.bowAttackStats = Label("ArrowStats", skillsCamera);
		stats.gunStats = Label("GunStats", skillsCamera);
		stats.lootStats = Label("LootStats", skillsCamera);
		stats.walkStats = Label("WalkStats", skillsCamera);
		stats.flySpeedStats = Label("FlyStats", skillsCamera);
		stats.digSpeedStats = Label("DigStats", skillsCamera);
		stats.resetStats = Label("ResetCost", skillsCamera);
		stats.resetButton = Add<UIButton>("ResetButton", skillsCamera);
		stats.skillPointCost = Add<NumberExperiment>("SkillPointCost", skillsCamera);
		stats.skillPointCost.experimentName = "Skill Point Cost";
		stats.skillPointCost.defaultValue = 10;
		stats.skillPointResetCost = Add<NumberExperiment>("SkillResetCost", skillsCamera);
		stats.skillPointResetCost.experimentName = "Skill Reset Cost";
		stats.skillPointResetCost.defaultValue = 5;
		stats.purchaseSound = new AudioClip("Purchase");
		stats.skillPointsLabel = Label("SkillPoints", skillsCamera);
		stats.purchaseSkillLabel = new[] { Label("SkillPointPrice", skillsCamera) };
		// Purchase parents each button to stats.gameObject, so stats must be assigned above before
		// these calls.
		stats.purchaseLoot = Purchase("BuyLoot", "LootSkillPurchase");
		stats.purchaseWalk = Purchase("BuyWalk", "MoveSpeedPurchase");
		stats.purchaseFly = Purchase("BuyFly", "FlySkillPurchase");
		stats.purchaseDig = Purchase("BuyDig", "DigSpeedPurchase");
		stats.unlimitedButtons = new[] { "Health", "Mana", "Breath", "Sword", "Magic", "Bow", "Arrow", "Gun" }
			.Select(s => Add<UISlicedSprite>(s + "Button", skillsCamera)).ToArray();
		stats.lootButton = Add<UISlicedSprite>("LootButton", skillsCamera);
		stats.walkButton = Add<UISlicedSprite>("WalkButton", skillsCamera);
		stats.flyButton = Add<UISlicedSprite>("FlyButton", skillsCamera);
		stats.digButton = Add<UISlicedSprite>("DigButton", skillsCamera);

		// Ads, tickets and analytics
		Add<Heyzap>("Heyzap");
		ticketTool = Add<TicketTool>("TicketTool");
		ticketTool.inventoryCollector = collector;
		ticketTool.useButton = ticketButton;
		watchVideo = Add<WatchVideo>("WatchVideo");
		watchVideo.target = player;
		// Both outcomes of the video send RespawnPlayer to the player.
		watchVideo.successMessage = "RespawnPlayer";
		watchVideo.failMessage = "RespawnPlayer";
		// TicketLoot must exist before the Loot calls, which parent each drop under its object.
		ticketLoot = Add<TicketLoot>("TicketLoot");
		// Both ticket drops share one Ticket prefab: the first Loot call creates it and the second
		// finds it among the holder's children. The chances given are 1, 0.25 and 0.1.
		ticketLoot.ticketLootInitial = Loot("InitialTicketLoot", "Ticket", 1f);
		ticketLoot.ticketLootNormal = Loot("TicketLootDrop", "Ticket", 0.25f);
		ticketLoot.diamondLoot = Loot("DiamondLoot", "DiamondDrop", 0.1f);
		Add<InitUnityAds>("UnityAds").androidAppId = "1000001";
		Add<FlurryAnalyticsListener>("Flurry");
		Add<IFLite>("Lite");
		Add<IfChartboost>("Chartboost");

		// Key actions: releasing the "Journal" button opens the journal
		inputAction = Add<InputAction>("InputAction");
		inputAction.target = inventory.gameObject;
		inputAction.functionName = "ShowQuestPanel";
		inputAction.key = "Journal";

		// Scene references that quests name by id
		quests.imageLocations.Add(Ref("Portrait", quests.npcSprite.gameObject));
		quests.windowLocations.Add(Ref("Journal", journal));
		quests.windowLocations.Add(Ref("Store", store));
		quests.buttonLocations.Add(Ref("QuestButton", questButton));
		quests.craftLocations.Add(Ref("Furnace", master.furnaceOutput.gameObject));
		quests.craftLocations.Add(Ref("Cauldron", master.cauldronOutput.gameObject));
		quests.craftLocations.Add(Ref("Anvil", master.anvilOutput.gameObject));
		quests.functionLocations.Add(Ref("Notify", notify.gameObject));
	}

	/// <summary>
	/// Adds a purchase button under the skills camera. The button has a child label named with
	/// Price appended and a UIButtonMessage configured to send message to the stats object.
	/// </summary>
	GameObject Purchase(string name, string message)
	{
		var go = Obj(name, stats.gameObject);
		Label(name + "Price", go);
		var click = go.AddComponent<UIButtonMessage>();
		click.target = stats.gameObject;
		click.functionName = message;
		return go;
	}

	ItemDropLoot Loot(string name, string prefab, float chance)
	{
		var loot = Add<ItemDropLoot>(name, ticketLoot.gameObject);
		// Cast walks only the holder's direct children; when none has the name, Prefab makes a new
		// empty one, so a misspelled name yields a fresh prefab rather than an error.
		loot.lootDrop.prefab = prefabs.transform.Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(p => p.name == prefab) ?? Prefab(prefab);
		loot.chance = chance;
		return loot;
	}
}
