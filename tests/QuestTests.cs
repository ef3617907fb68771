/*
 * Drives the quest system through a built scene. Prefs seed saved quest steps before Build, UI is
 * worked by sending OnClick to named objects, and the asserts read quest state, label texts,
 * PlayerPrefs or the collected log. The helpers wait 0.2 seconds after each click, menu pick, show
 * or load, so the dialog has frames to update before it is read. Most tests begin with Done, which
 * marks the Tutorial finished before building, so the other quests are available at once.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class QuestTests : SceneTest
{
	QuestManager Q { get { return scene.quests; } }

	Quest Get(string title)
	{
		// Holds built-in quests and loaded user quests alike, as Mine and Custom are found here
		// after Load.
		return Q.questsTitle[title];
	}

	string Text(string name)
	{
		return Find(name).GetComponent<UILabel>().text;
	}

	void Click(string name)
	{
		Find(name).SendMessage("OnClick");
		// Gives the handler's frame-driven effects, such as the dialog opening, time to land
		// before the next assertion.
		Wait(0.2f);
	}

	void Menu(int i)
	{
		// Picks an entry of the quest menu built for the last NPC clicked; for the Wizard, 0 is
		// Fire and Steel and 1 is Meet the Merchant.
		Q.generatedPrefabs[i].SendMessage("OnClick");
		Wait(0.2f);
	}

	void Show(string title)
	{
		Q.ShowQuest(Get(title));
		Wait(0.2f);
	}

	void Done()
	{
		// Set before Build, so the scene loads the Tutorial as finished and opens no tutorial
		// dialog.
		PlayerPrefs.SetString("Quest: Tutorial", "#end");
		Build();
		Wait(0.2f);
	}

	// The quest files in a fresh user quest folder, loaded as StartTutorial does.
	void Load(params string[] quests)
	{
		// A new GUID per call keeps folders apart; files are named 0.xml, 1.xml and so on in
		// argument order.
		string dir = Path.Combine(Path.GetTempPath(), "quests-" + Guid.NewGuid());
		Directory.CreateDirectory(dir);
		for (int i = 0; i < quests.Length; i++)
			File.WriteAllText(Path.Combine(dir, i + ".xml"), quests[i]);
		Q.AddUserQuests(new XmlSerializer(typeof(QuestXml)), dir);
		// The folder goes as soon as AddUserQuests returns, so the quests are read during that
		// call.
		Directory.Delete(dir, true);
		Wait(0.2f);
	}

	static string Xml(string title, string steps)
	{
		// Every quest built here belongs to the Merchant; steps go in as given, so they may be
		// empty or hold several step elements.
		return "<quest npc='Merchant' title='" + title + "'>" + steps + "</quest>";
	}

	[Fact]
	public void LoadsQuestsAndRestoresProgress()
	{
		PlayerPrefs.SetString("Quest: Tutorial", "#end");
		PlayerPrefs.SetString("Quest: Meet the Merchant", "seek");
		PlayerPrefs.SetString("Quest: Merchant's Wares", "#start");
		PlayerPrefs.SetString("Quest: Fire and Steel", "lost");
		Build();
		Wait(1);
		// The second file is cut off, so it fails and logs once, while Mine still loads.
		Load(Xml("Mine", "<step id='#start'><text>m</text></step>"), "<quest npc=");
		Assert.Equal(3, Q.questsNPC["Wizard"].Count);
		// Mine follows the built-in Merchant's Wares in the Merchant's list.
		Assert.Equal(new[] { Get("Merchant's Wares"), Get("Mine") }, Q.questsNPC["Merchant"]);
		Assert.True(Get("Mine").custom);
		Assert.False(Get("Fire and Steel").custom);
		Assert.Equal(1, Count("Unable to load user quest"));
		Assert.True(Get("Tutorial").IsComplete());
		// With the Tutorial saved as finished, the wizard is not spawned.
		Assert.Equal(0, Count("Spawned quest_wizard"));
		Assert.Equal("seek", Get("Meet the Merchant").StepID);
		// The saved step lost is not kept: the quest restarts at #start and logs it once.
		Assert.Equal("#start", Get("Fire and Steel").StepID);
		Assert.Equal(1, Count("restarting quest Fire and Steel"));
		Show("Merchant's Wares");
		Assert.Equal("Welcome to my travelling shop. What can I do for you?", Text("QuestText"));
	}

	[Fact]
	public void TutorialOpensOnFirstStart()
	{
		Build();
		// After the first frame neither HUD nor Controls exists; the tutorial shows only after the
		// five-second wait.
		Assert.Null(Find("HUD"));
		Assert.Null(Find("Controls"));
		Wait(5);
		Assert.Equal("#start", Get("Tutorial").StepID);
		Assert.StartsWith("Ouch! That was a hard landing.\nWelcome", Text("QuestText"));
		Assert.Contains("Where am I?", Text("Option1"));
		Assert.Equal(new[] { "SOUND: Hurt5", "SOUND: Hurt1", "SOUND: Hurt4" }, log.Where(l => l.StartsWith("SOUND")));
		Assert.Equal(1, Count("Spawned quest_wizard at (0, 1, 2)"));
		// The wizard is brought back near a player who went far away.
		scene.player.transform.position = new Vector3(40, 1, 0);
		Wait(10);
		Assert.InRange((Find("Wizard(Clone)").transform.position - scene.player.transform.position).magnitude, 9, 17);
		Click("Option1");
		Assert.Equal("walk", PlayerPrefs.GetString("Quest: Tutorial"));
		// Option1 saves the walk step at once and turns mob spawning off.
		Assert.False(Q.mobManager.spawnMobs);
	}

	[Fact]
	public void TalkingToNPCsShowsTheirQuests()
	{
		Done();
		var spoken = new System.Collections.Generic.List<string>();
		Action<string> heard = spoken.Add;
		NPCButton.OnShowQuests += heard;
		Click("Wizard");
		// OnShowQuests is static and SceneTest's Clear does not reset it, so the handler is
		// removed here or it would outlive this test.
		NPCButton.OnShowQuests -= heard;
		Assert.Equal(new[] { "Fire and Steel", "Meet the Merchant" }, Q.generatedPrefabs.Select(m => m.GetComponent<QuestMenuSelect>().title.text));
		Assert.Equal(new[] { "Wizard" }, spoken);
		Menu(1);
		Assert.StartsWith("A merchant travels", Text("QuestText"));
		// GameMode closes the Wizard's dialog, so the Merchant click opens his own quest.
		scene.inventory.GameMode();
		Click("Merchant");
		Assert.StartsWith("Ah, a new face!", Text("QuestText"));
	}

	[Fact]
	public void DialogOptionsRunTheirActionsAndAdvance()
	{
		Done();
		int completed = 0;
		Q.OnQuestComplete += () => completed++;
		Click("Wizard");
		Menu(0);
		Assert.StartsWith("Every adventurer", Text("QuestText"));
		Assert.Equal("Not now.", Text("Option2"));
		Assert.Null(Find("Option3"));
		// Fire and Steel offers exactly two options, and the counter shows 1 for the one active
		// quest.
		Assert.Equal("1", Q.questCount.text);
		Click("Option2");
		Assert.Null(Find("QuestDialog"));
		Assert.NotNull(Find("HUD"));
		// No room for the Ticket: no action runs and the dialog closes.
		scene.collector.stackSize = 0;
		Click("Wizard");
		Menu(0);
		Click("Option1");
		Assert.Equal(1, Count("NOTIFY: Not enough room for 1 Ticket"));
		Assert.Null(Find("QuestDialog"));
		Assert.Equal(0, PlayerPrefs.GetInt("Recipe: Iron Sword"));
		// With room again, the same option grants the Iron Sword recipe and ends the quest.
		scene.collector.stackSize = 64;
		Click("Wizard");
		Menu(0);
		Click("Option1");
		Assert.Equal(1, PlayerPrefs.GetInt("Recipe: Iron Sword"));
		// The reward's ticket stacks on the one the player starts with.
		Assert.Equal(2, scene.collector.items.Single(i => i != null).count);
		// Completion fires OnQuestComplete once, empties activeQuests, clears the counter and
		// saves #end.
		Assert.Equal(1, completed);
		Assert.Empty(Q.activeQuests);
		Assert.Equal("", Q.questCount.text);
		Assert.Equal("#end", PlayerPrefs.GetString("Quest: Fire and Steel"));
		Assert.Null(Find("QuestDialog"));
	}

	[Fact]
	public void SpawnSpeakAndRewardNodes()
	{
		Done();
		Click("Wizard");
		Menu(1);
		Click("Option1");
		// The first Option1 spawns the Merchant at (0, 1, 6); the second moves the quest to seek
		// within two seconds.
		Assert.Equal(new Vector3(0, 1, 6), Find("Merchant(Clone)").transform.position);
		Click("Option1");
		Wait(2);
		Assert.Equal("seek", Get("Meet the Merchant").StepID);
		// Talking to the merchant completes the speak check; the auto option waits for the dialog to close.
		Click("Merchant");
		Wait(1);
		Assert.Equal("seek", Get("Meet the Merchant").StepID);
		scene.inventory.GameMode();
		Wait(1);
		Assert.Equal("done", Get("Meet the Merchant").StepID);
		Click("Wizard");
		Menu(1);
		Click("Option1");
		// The final reward is 3 Bread and 50 experience.
		Assert.Equal(3, scene.collector.items.Single(i => i != null && i.name == "Bread").count);
		Assert.Equal(50, scene.player.GetComponent<Experience>().exp);
	}

	[Fact]
	public void StoreRollsOnceAndTeleportRemovesTheNPC()
	{
		Done();
		// Kept before teleporting, so Unity's overloaded == can later report the destroyed object
		// as null.
		var merchant = Find("Merchant");
		Click("Merchant");
		Click("Option1");
		Assert.NotNull(Find("Store"));
		var items = Q.store.GetItems();
		float factor = Q.store.costFactor;
		// The first opening rolls three items and a factor between 0.8 and 1.2, listed one name
		// per line.
		Assert.InRange(factor, 0.8f, 1.2f);
		Assert.Equal(string.Join("\n", items.Select(i => i.itemName)), Text("StoreItems"));
		Assert.Equal(3, items.Count);
		scene.inventory.GameMode();
		Click("Merchant");
		Click("Option1");
		// The second opening returns the same list instance and factor, so the stock is rolled
		// only once.
		Assert.Same(items, Q.store.GetItems());
		Assert.Equal(factor, Q.store.costFactor);
		scene.inventory.GameMode();
		Click("Merchant");
		Click("Option2");
		Assert.NotNull(Find("TeleportEffect(Clone)"));
		Wait(1);
		Assert.True(merchant == null);
		Assert.Null(Find("QuestDialog"));
	}

	[Fact]
	public void UserQuestNodes()
	{
		Done();
		// Set before Load, so Over loads as already finished.
		PlayerPrefs.SetString("Quest: Over", "#end");
		string gift = "<step id='#start'><option text='Take' to='#end'><reward exp='500'/><reward item='Diamond' count='5'/>"
			+ "<speak npc='Nobody' ignore='true'/></option></step>";
		// Added through AddQuest rather than the user folder, so Plain is not custom and pays its
		// rewards in full.
		Q.AddQuest((QuestXml) new XmlSerializer(typeof(QuestXml)).Deserialize(new StringReader(Xml("Plain", gift))));
		Load(Xml("Custom", gift),
			Xml("Over", ""),
			Xml("Next", "<step id='#start'><text>n</text></step>"),
			Xml("Hub", "<step id='#start'><option text='Next' to='#close'><start quest='Next'/></option>"
				+ "<option text='Over' to='#close'><start quest='Over'/></option></step>"),
			Xml("Auto", "<step id='#start'><option auto='b' start='1' end='1'/></step><step id='b'/>"),
			Xml("Fail", "<step id='#start'><option fail='full' check='0.5'><reward item='Torch' count='1'/></option></step><step id='full'/>"),
			Xml("Unknown", "<step id='#start'><option text='Take' to='#end'><reward exp='100'/><reward item='Nothing'/>"
				+ "<reward recipe='Nothing' type='Furnace'/></option></step>"));
		// Auto: one second's start delay and one of end delay.
		Wait(1.5f);
		// Load's 0.2 plus 1.5 seconds passes the one-second start delay but not the end delay; one
		// more second reaches b.
		Assert.Equal("#start", Get("Auto").StepID);
		Wait(1);
		Assert.Equal("b", Get("Auto").StepID);
		Show("Plain");
		Click("Option1");
		Assert.Equal(500, scene.player.GetComponent<Experience>().exp);
		Assert.Equal(5, DiamondManager.value);
		// On a user quest exp is capped at maxCustomExp and items in invalidCustomRewardItems are dropped.
		Show("Custom");
		Click("Option1");
		// 700 means only 200 of Custom's 500 experience were added, and the diamonds stay at 5.
		Assert.Equal(700, scene.player.GetComponent<Experience>().exp);
		Assert.Equal(5, DiamondManager.value);
		// Rewards that name an unknown item or recipe are skipped, and the option still goes on.
		Show("Unknown");
		Click("Option1");
		// The 100 experience is still granted beside the unknown item and recipe, reaching 800.
		Assert.Equal(800, scene.player.GetComponent<Experience>().exp);
		Assert.Equal("#end", Get("Unknown").StepID);
		Show("Hub");
		Click("Option1");
		// The Next option starts quest Next and shows its text.
		Assert.Equal("n", Text("QuestText"));
		Show("Hub");
		// A finished quest's start closes the dialog at once.
		Find("Option2").SendMessage("OnClick");
		Assert.Null(Find("QuestDialog"));
		Assert.Equal("#start", Get("Fail").StepID);
		// The fail option's check holds while there is room, and fails once there is none.
		scene.collector.stackSize = 0;
		Wait(1);
		Assert.Equal("full", Get("Fail").StepID);
	}

	[Fact]
	public void DependentQuestsWaitForTheirQuests()
	{
		Build();
		Wait(5);
		// The merchant's quest waits for the Tutorial: talking to him leaves the dialog as it is.
		Click("Merchant");
		Assert.Same(Get("Tutorial"), Q.currentQuest);
		Assert.StartsWith("Ouch!", Text("QuestText"));
		Assert.False(Get("Merchant's Wares").isActive);
		// Finishing the Tutorial activates Merchant's Wares within 0.2 seconds, so the next click
		// opens it.
		Get("Tutorial").Advance("#end");
		Wait(0.2f);
		Assert.True(Get("Merchant's Wares").isActive);
		Click("Merchant");
		Assert.StartsWith("Ah, a new face!", Text("QuestText"));
	}

	[Fact]
	public void JournalListsActiveQuestsAndMarksNewSteps()
	{
		PlayerPrefs.SetString("Quest: Tutorial", "walk");
		Build();
		Wait(1);
		// A saved mid-tutorial step opens no dialog, plays no sound, spawns the wizard 9 to 17
		// units away and turns the marker on.
		Assert.Null(Find("QuestDialog"));
		Assert.Equal(0, Count("SOUND"));
		Assert.InRange((Find("Wizard(Clone)").transform.position - scene.player.transform.position).magnitude, 9, 17);
		Assert.True(Q.attention.enabled);
		Click("QuestButton");
		Assert.False(Q.attention.enabled);
		Assert.Equal("Tutorial", Text("EntryTitle"));
		Assert.StartsWith("This is the Block World", Text("InfoLabel(Clone)"));
		scene.inventory.GameMode();
		// Two units per second along x for 2.5 seconds is enough to reach the journal step.
		scene.motor.movement.velocity = new Vector3(2, 0, 0);
		Wait(2.5f);
		scene.motor.movement.velocity = Vector3.zero;
		Assert.Equal("journal", Get("Tutorial").StepID);
		// The step reached by walking, with the dialog closed, turns the marker on.
		Assert.True(Q.attention.enabled);
		Click("QuestButton");
		Assert.StartsWith("Good. Your journal", Text("InfoLabel(Clone)"));
		Wait(1);
		// A second after the journal is opened, the step moves on to gift.
		Assert.Equal("gift", Get("Tutorial").StepID);
	}

	[Fact]
	public void ItemDisplayShowsIconCountAndDescription()
	{
		Done();
		var display = Find("ItemDisplay").GetComponent<QuestItemDisplay>();
		display.Activate();
		Assert.Equal("Bread", display.icon.spriteName);
		Assert.Equal("x 3", display.count.text);
		display.item.count = 0;
		display.Activate();
		// With a count of 0 the label stays empty instead of showing x 0.
		Assert.Equal("", display.count.text);
		display.SendMessage("OnItemClick");
		Assert.Equal("Bread", Text("ItemName"));
	}

	[Fact]
	public void SaveActiveQuestsWritesEachStep()
	{
		PlayerPrefs.SetString("Quest: Tutorial", "#end");
		PlayerPrefs.SetString("Quest: Meet the Merchant", "seek");
		Build();
		Wait(0.2f);
		// Deleting the key first shows the step is written from the quest itself; the file holds
		// key and value separated by a tab.
		PlayerPrefs.DeleteKey("Quest: Meet the Merchant");
		Q.SaveActiveQuests();
		Assert.Contains("Quest: Meet the Merchant\tseek", File.ReadAllText(Host.PrefsFile));
	}

	[Fact]
	public void SceneReferencesById()
	{
		Done();
		Assert.Same(Q.npcSprite.gameObject, QuestManager.FindLocation("Portrait"));
		Assert.Same(Q.store.gameObject, QuestManager.FindWindow("Store"));
		Assert.Same(Find("QuestButton").GetComponent<UIButton>(), QuestManager.FindButton("QuestButton"));
		Assert.Same(scene.master.furnaceOutput, QuestManager.FindCraft("Furnace"));
		Assert.Same(Find("Notify"), QuestManager.FindFunction("Notify"));
		Assert.Equal("Icons", QuestManager.FindAtlas("Icons").name);
		Func<string, object>[] finds = { QuestManager.FindLocation, QuestManager.FindWindow, QuestManager.FindButton,
			QuestManager.FindCraft, QuestManager.FindFunction, QuestManager.FindAtlas };
		// Empty ids give null without logging; each unknown id gives null and one Invalid log, six
		// in all.
		Assert.All(finds, f => Assert.Null(f("")));
		Assert.Equal(0, Count("QUEST MANAGER: Invalid"));
		Assert.All(finds, f => Assert.Null(f("Nowhere")));
		Assert.Equal(6, Count("QUEST MANAGER: Invalid"));
		// Recipe wins over item and item over exp; a reward with none of them is Invalid.
		Assert.Equal(QuestReward.Type.Recipe, QuestReward.GetType(new QuestXml.Reward { recipe = "r", item = "i" }));
		Assert.Equal(QuestReward.Type.Item, QuestReward.GetType(new QuestXml.Reward { item = "i", exp = 5 }));
		Assert.Equal(QuestReward.Type.Exp, QuestReward.GetType(new QuestXml.Reward { exp = 5 }));
		Assert.Equal(QuestReward.Type.Invalid, QuestReward.GetType(new QuestXml.Reward()));
	}
}
