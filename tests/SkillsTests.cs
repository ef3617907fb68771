/*
 * Checks the skill screen through StatsCollector. Prefs are seeded before Start builds the scene,
 * LevelUp and Purchase messages are sent to the stats object by name, and the asserts read
 * attribute values, point counts, saved keys and labels. Rows gives each skill's message prefix,
 * attribute, one step's change and old pref key, so most tests loop over all twelve.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Id = InvStat.Identifier;

public class SkillsTests : SceneTest
{
	// Message prefix (…LevelUp, …Purchase), attribute, step, legacy key.
	static readonly (string name, Id id, float step, string legacy)[] Rows = {
		("Health", Id.Health, 10, null),
		("Mana", Id.Mana, 10, null),
		("BreathSkill", Id.Breath, 5, null),
		("SwordAttack", Id.SwordDamage, 1, "Sword modifier"),
		("BowAttack", Id.BowDamage, 1, "Arrow Damage modifier"),
		("BowShootPower", Id.BowForce, 10, "Bow Force modifier"),
		("GunAttack", Id.GunDamage, 1, "Gun Power modifier"),
		("MagicAttack", Id.MagicDamage, 1, "Magic modifier"),
		("LootSkill", Id.LootDistance, 0.1f, "Loot Distance modifier"),
		("MoveSpeed", Id.Speed, 0.05f, "Forward Speed modifier"),
		("FlySkill", Id.FlySpeed, 0.1f, "Fly Speed modifier"),
		("DigSpeed", Id.DigSpeed, -0.01f, "Digging Speed modifier"),
	};

	StatsCollector stats;

	void Start()
	{
		// Only builds the scene and keeps its StatsCollector, so prefs must be set before it.
		Build();
		stats = scene.stats;
	}

	void Send(string message)
	{
		stats.gameObject.SendMessage(message);
	}

	string Text(string name)
	{
		return Find(name).GetComponent<UILabel>().text;
	}

	[Fact]
	public void StartCopiesLegacyKeysAndLoadsPointsAndCosts()
	{
		// Rows 3 to 10 get legacy values 0 to 7; DigSpeed, row 11, is left to its Attribute key.
		for (int i = 3; i < 11; i++)
			PlayerPrefs.SetFloat(Rows[i].legacy, i - 3);
		PlayerPrefs.SetFloat("Attribute: SwordDamage", 9);
		PlayerPrefs.SetFloat("Attribute: DigSpeed", 0.95f);
		PlayerPrefs.SetInt("Skill Points", 7);
		PlayerPrefs.SetInt("Purchased Skill Points", 2);
		Start();
		for (int i = 3; i < 11; i++)
			Assert.Equal(i - 3, stats[Rows[i].id].baseMaxValue);
		Assert.Equal(0.95f, stats[Id.DigSpeed].baseMaxValue);
		Assert.Equal(7, stats.skillPoints);
		Assert.Equal(2, stats.purchasedSkillPoints);
		Assert.Equal("7", Text("SkillPoints"));
		Assert.Equal("10", Text("SkillPointPrice"));
		Assert.Equal(5, stats.skillPointResetCost.Value);
		// The legacy keys apply once: after a reset, the next start keeps the reset values.
		stats.ResetSkillsPurchase();
		stats.Start();
		for (int i = 3; i < 11; i++)
			Assert.Equal(0, stats[Rows[i].id].baseMaxValue);
	}

	[Fact]
	public void LevelUpsEarnWhatCalculateSkillPointsCounts()
	{
		Start();
		stats.skillPoints = 2;
		scene.player.GetComponent<Experience>().AddjustCurrentExperience(1200);
		// Levels 1 to 10 earn a point each, 11 and 12 two each.
		Assert.Equal(19, stats.CalculateSkillPoints());
		// At level 12 the count is 5 + 10 + 2 × 2 = 19; only the 14 earned by level-ups join the 2
		// already set.
		Assert.Equal(2 + 14, stats.skillPoints);
	}

	[Fact]
	public void LevelUpsSpendAPointUpToTheirCaps()
	{
		foreach (var r in Rows.Skip(3))
			PlayerPrefs.SetFloat(r.legacy, r.id == Id.DigSpeed ? 1 : 0);
		Start();
		// Level 0 starts with 5 points.
		Assert.Equal(5, stats.skillPoints);
		stats.skillPoints = Rows.Length;
		foreach (var r in Rows)
		{
			var attr = stats[r.id];
			float before = attr.baseMaxValue;
			int points = stats.skillPoints;
			Send(r.name + "LevelUp");
			// Each level-up adds the row's step, spends a point, saves the Attribute key and
			// deletes the legacy key; DigSpeed's step is negative.
			Assert.Equal(before + r.step, attr.baseMaxValue, 4);
			// The value moves with the maximum, so the stat shows no false bonus.
			Assert.Equal(attr.maxValue, attr.value, 4);
			Assert.Equal(points - 1, stats.skillPoints);
			Assert.Equal(attr.baseMaxValue, PlayerPrefs.GetFloat("Attribute: " + r.id));
			Assert.Equal(-1f, PlayerPrefs.GetFloat(r.legacy + "", -1f));
		}
		// With no points left this does nothing and Health stays at 110.
		Send("HealthLevelUp");
		Assert.Equal(110, stats[Id.Health].baseMaxValue);

		stats.skillPoints = 4;
		foreach (var r in Rows.Skip(8))
		{
			var attr = stats[r.id];
			// The last four rows sit at their cap, absoluteMax where there is one, else 0.9, so a
			// level-up changes nothing and spends no point.
			attr.baseMaxValue = attr is CharacterAttributeMax max ? max.absoluteMax : 0.9f;
			Send(r.name + "LevelUp");
			Assert.Equal(attr is CharacterAttributeMax m ? m.absoluteMax : 0.9f, attr.baseMaxValue);
		}
		Assert.Equal(4, stats.skillPoints);
	}

	[Fact]
	public void PurchaseSpendsDiamondsForAPointOrAsksForMore()
	{
		Start();
		stats.skillPoints = 0;
		// Ten diamonds per row pays for exactly one purchase of each.
		DiamondManager.Award(10 * Rows.Length);
		foreach (var r in Rows)
		{
			float before = stats[r.id].baseMaxValue;
			int diamonds = DiamondManager.value;
			Send(r.name + "Purchase");
			Assert.Equal(before + r.step, stats[r.id].baseMaxValue, 4);
			Assert.Equal(diamonds - 10, DiamondManager.value);
			// Purchases spend diamonds only; purchasedSkillPoints rises instead of skillPoints.
			Assert.Equal(0, stats.skillPoints);
		}
		Assert.Equal(Rows.Length, stats.purchasedSkillPoints);
		Assert.Equal(Rows.Length, PlayerPrefs.GetInt("Purchased Skill Points"));
		Assert.Null(Find("MoreDiamonds"));

		// With no diamonds left, the purchase opens MoreDiamonds and changes nothing.
		Send("HealthPurchase");
		Assert.NotNull(Find("MoreDiamonds"));
		Assert.Equal(0, DiamondManager.value);
		Assert.Equal(Rows.Length, stats.purchasedSkillPoints);
		Assert.Equal(110, stats[Id.Health].baseMaxValue);
	}

	[Fact]
	public void PointsFollowTheLevelRuleAndResetGivesThemBack()
	{
		PlayerPrefs.SetInt("Purchased Skill Points", 3);
		Start();
		// Points before the 3 purchased: 5 at level 0, one per level to 15 at 10, two per level to
		// 53 at 29, three per level from 30 to 113 at 49, then 20 more at 50.
		var levels = new[] { (0, 5), (10, 15), (11, 17), (29, 53), (30, 56), (49, 113), (50, 133) };
		foreach (var (level, points) in levels)
		{
			stats.experience.curLvl = level;
			Assert.Equal(points + 3, stats.CalculateSkillPoints());
		}
		stats.experience.curLvl = 12;
		stats.skillPoints = 30;
		// At level 12 the total is 19 + 3 = 22; with 30 unspent the reset costs nothing.
		Assert.Equal(0, stats.ResetSkillCost);

		var start = Rows.Select(r => stats[r.id].baseMaxValue).ToArray();
		stats.skillPoints = Rows.Length;
		foreach (var r in Rows)
			Send(r.name + "LevelUp");
		// All 22 points are now spent, and the cost is five per spent point; the reset then
		// returns all 22.
		Assert.Equal(22 * 5, stats.ResetSkillCost);
		Assert.StartsWith("Player Health: [00FF00]110[-]", Text("HealthStats"));
		stats.ResetSkillsPurchase();
		Assert.Equal(22, stats.skillPoints);
		Assert.Equal("Dig speed: [00FF00]+0.0[-]", Text("DigStats"));
		for (int i = 0; i < Rows.Length; i++)
		{
			Assert.Equal(start[i], stats[Rows[i].id].baseMaxValue);
			Assert.Equal(start[i], PlayerPrefs.GetFloat("Attribute: " + Rows[i].id));
		}
		// Health's maximum keeps a bonus of 5 over its base of 100, shown in cyan.
		Assert.Equal(105, stats[Id.Health].maxValue);
		Assert.Equal("Player Health: [00FF00]100[-] [00FFFF](+5)[-]", Text("HealthStats"));
	}

	[Fact]
	public void StatsShowCapsBonusesAndTurnButtonsOff()
	{
		// Loot Distance 1 and Dig Speed 0.9 are at their caps, so they show in yellow, their
		// buttons are off and their prices read --.
		PlayerPrefs.SetFloat("Attribute: LootDistance", 1);
		PlayerPrefs.SetFloat("Attribute: DigSpeed", 0.9f);
		PlayerPrefs.SetInt("Skill Points", 1);
		Start();
		stats.talents.Refresh();
		stats[Id.Speed].value = 0.1f;
		stats.CollectStats();
		Assert.Equal("Player Health: [00FF00]100[-] [00FFFF](+5)[-]", Text("HealthStats"));
		Assert.Equal("Sword Damage: [00FF00]+0[-]", Text("SwordStats"));
		Assert.Equal("Loot Distance: [FFFF00]+1.0[-]", Text("LootStats"));
		Assert.Equal("Walk Speed: [00FF00]+0.00[-] [00FFFF](+0.10)[-]", Text("WalkStats"));
		Assert.Equal("Dig speed: [FFFF00]+1.0[-]", Text("DigStats"));
		Assert.False(stats.lootButton.enabled || stats.digButton.enabled);
		Assert.True(stats.walkButton.enabled && stats.flyButton.enabled);
		Assert.Equal("--", Text("BuyLootPrice"));
		Assert.Equal("--", Text("BuyDigPrice"));
		Assert.False(stats.purchaseLoot.GetComponent<UIButtonMessage>().enabled);
		Assert.Equal("10", Text("BuyWalkPrice"));
		Assert.True(stats.purchaseWalk.GetComponent<UIButtonMessage>().enabled);
		Assert.All(stats.unlimitedButtons, b => Assert.True(b.enabled));
		Assert.True(stats.resetButton.isEnabled);
		// With 5 points in all, cost is 20 with one unspent, 25 after spending it and 0 with all 5
		// unspent, when the button is off.
		Assert.Equal("20", Text("ResetCost"));

		Send("HealthLevelUp");
		Assert.All(stats.unlimitedButtons, b => Assert.False(b.enabled));
		Assert.False(stats.walkButton.enabled || stats.flyButton.enabled);
		Assert.False(stats.skillPointsLabel.enabled);
		Assert.Equal("25", Text("ResetCost"));

		stats.skillPoints = 5;
		stats.CollectStats();
		Assert.False(stats.resetButton.isEnabled);
		Assert.Equal("0", Text("ResetCost"));
	}
}
