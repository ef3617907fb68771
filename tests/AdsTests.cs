/*
 * Tests of the ad and analytics scripts in a built scene: Heyzap's three ad kinds and their
 * events, interstitials on resume, retries after a failed show, ticket and watch-video rewards,
 * ticket loot, and the single start of Unity Ads and Flurry. Each test calls Build from SceneTest,
 * then drives scripts through SendMessage, static fields and events, and checks message counts
 * with Count and state such as DiamondManager.value; static switches change mid-test, so the order
 * of steps matters.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Syravia.BlockWorld;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests : SceneTest
{
	[Fact]
	public void HeyzapStartSetsUpThreeAdKindsAndRoutesCallbacks()
	{
		Build();
		// Each listener hears its fetch; on the first start before Init fills its table (a warning).
		Assert.Equal(1, Count("'available' with tag 'Startup'"));
		Assert.Equal(2, Count("'available' with tag 'default'"));
		var got = new List<string>();
		// The handler reads Heyzap.showingAd inside the show callback, so the expected "True"
		// proves the flag is set while the video is up; the final assertion proves it is cleared
		// after the hide.
		Heyzap.Video.OnShow += t => got.Add("show " + t + " " + Heyzap.showingAd);
		Heyzap.Video.OnHide += t => got.Add("hide " + t);
		Heyzap.Incentivized.OnComplete += t => got.Add("complete " + t);
		Heyzap.Interstitial.OnAvailable += t => got.Add("available " + t);
		Heyzap.Video.Show("default");
		Heyzap.Incentivized.Show("default");
		HZInterstitialAd.fetch("Level");
		Assert.Equal(new[] { "show default True", "hide default", "complete default", "available Level" }, got);
		Assert.False(Heyzap.showingAd);
	}

	[Fact]
	public void InterstitialShowsFromSecondResumeAtMostEvery300SecondsNeverForPremium()
	{
		Heyzap.displayAds = false;
		Build();
		var hz = Find("Heyzap");
		hz.SendMessage("OnApplicationPause", false);
		Assert.Equal(0, Count("HEYZAP SDK: show Pause"));
		Wait(301);
		hz.SendMessage("OnApplicationPause", true);
		Assert.Equal(0, Count("HEYZAP SDK: show Pause"));
		// Counted as the second resume, after more than 300 seconds, so this one shows.
		hz.SendMessage("OnApplicationPause", false);
		hz.SendMessage("OnApplicationPause", false);
		// The show fails (the tag was never fetched) and is retried three times; the second resume
		// falls inside the 300 seconds.
		Assert.Equal(4, Count("HEYZAP SDK: show Pause"));
		Assert.Equal(4, Count("INTERSTITIAL: Callback state 'failed' with tag 'Pause'"));
		Wait(301);
		IfPremium.enabled = true;
		hz.SendMessage("OnApplicationPause", false);
		Assert.Equal(4, Count("HEYZAP SDK: show Pause"));
		IfPremium.enabled = false;
		hz.SendMessage("OnApplicationPause", false);
		Assert.Equal(8, Count("HEYZAP SDK: show Pause"));
	}

	[Fact]
	public void FailedShowIsRetriedThreeTimesThenCycleRestarts()
	{
		Build();
		// The tag "Missing" was never fetched, so the show fails: 1 try plus 3 retries gives 4
		// show lines.
		Heyzap.Video.Show("Missing");
		Assert.Equal(4, Count("HEYZAP SDK: show Missing"));
		// After three retries the cycle starts over, so a new Show adds another 4.
		Heyzap.Video.Show("Missing");
		Assert.Equal(8, Count("HEYZAP SDK: show Missing"));
		Heyzap.Incentivized.Show("Gone");
		Assert.Equal(4, Count("HEYZAP SDK: show Gone"));
	}

	[Fact]
	public void TicketToolConsumesTicketAndRewardsCompletedVideo()
	{
		Build();
		var tool = Find("TicketTool");
		var button = scene.ticketTool.useButton;
		Assert.True(button.activeSelf);
		scene.collector.Collect("Ticket", 0, 1);
		tool.SendMessage("UseButton");
		// The first use plays a video and leaves one ticket in slot 0; diamonds reach 6, and 12
		// after the second use.
		Assert.Equal(1, scene.collector.items[0].count);
		Assert.Equal(1, Count("FLURRY: Ticket Used"));
		Assert.Equal(6, DiamondManager.value);
		// A shown video is fetched again, so each ticket plays one.
		tool.SendMessage("UseButton");
		Assert.Null(scene.collector.items[0]);
		Assert.Equal(2, Count("HEYZAP SDK: show default"));
		Assert.Equal(12, DiamondManager.value);
		// With the viewer skipping, the use is logged as a canceled offer and pays nothing, so the
		// total stays 12.
		HZIncentivizedAd.viewerSkips = true;
		scene.collector.Collect("Ticket", 0, 1);
		tool.SendMessage("UseButton");
		Assert.Equal(1, Count("FLURRY: Canceled Rewarded Video Offer"));
		Assert.Equal(12, DiamondManager.value);
		// While a video plays no other is in stock: that use keeps its ticket.
		scene.collector.Collect("Ticket", 0, 2);
		// This handler stays attached for the rest of the test, so every later incentivized show
		// also calls UseButton.
		Heyzap.Incentivized.OnShow += t => tool.SendMessage("UseButton");
		tool.SendMessage("UseButton");
		Assert.Equal(1, scene.collector.items[0].count);
		scene.ticketTool.enabled = false;
		Assert.False(button.activeSelf);
		HZIncentivizedAd.viewerSkips = false;
		// A video shown directly, with the tool disabled, adds no diamonds.
		Heyzap.Incentivized.Show();
		Assert.Equal(12, DiamondManager.value);
	}

	[Fact]
	public void WatchVideoSendsResultToTargetOrRespawnsWithoutVideo()
	{
		Build();
		scene.watchVideo.successMessage = "Won";
		scene.watchVideo.failMessage = "Lost";
		var watch = Find("WatchVideo");
		watch.SendMessage("Watch");
		Assert.Equal(1, Count("SendMessage Won"));
		Assert.Equal(0, Count("PLAYER: Respawned"));
		// While a video plays no other is in stock: the player respawns with no message.
		scene.player.transform.position = new Vector3(9, 9, 9);
		Heyzap.Incentivized.OnShow += t => watch.SendMessage("Watch");
		watch.SendMessage("Watch");
		Assert.Equal(1, Count("PLAYER: Respawned"));
		// The player is moved from (9, 9, 9) back to (0.5, 1, 0.5), while the outer Watch still
		// completes and sends Won a second time.
		Assert.Equal(new Vector3(0.5f, 1, 0.5f), scene.player.transform.position);
		Assert.Equal(2, Count("SendMessage Won"));
		HZIncentivizedAd.viewerSkips = true;
		watch.SendMessage("Watch");
		Assert.Equal(1, Count("SendMessage Lost"));
		Assert.Equal(2, Count("SendMessage Won"));
	}

	[Fact]
	public void TicketDropsFromInitialLootOncePerDayThenNormal()
	{
		Build();
		var loot = scene.ticketLoot;
		var at = scene.player.transform;
		// Normal ticket loot cannot drop and diamond loot always does, so the first ticket below
		// can only come from the initial loot.
		loot.ticketLootNormal.chance = 0;
		loot.diamondLoot.chance = 1;
		TerrainLoader.Mode = WorldMode.Mode_Gem_Explorer;
		loot.TryDropTicket(at);
		TerrainLoader.Mode = WorldMode.Mode_Survival;
		Assert.Equal(0, Count("LOOT: Dropped"));
		loot.TryDropTicket(at);
		// Two tries in Survival drop one ticket: the initial loot drops once per day and records
		// today's date in PlayerPrefs.
		loot.TryDropTicket(at);
		Assert.Equal(1, Count("LOOT: Dropped Ticket"));
		Assert.Equal(1, Count("FLURRY: Ticket Dropped"));
		Assert.Equal(DateTime.Today.ToString(), PlayerPrefs.GetString("Ticket Date"));
		Assert.True(TicketLoot.initialDropped);
		loot.ticketLootInitial.chance = 0;
		loot.ticketLootNormal.chance = 1;
		loot.TryDropTicket(at);
		Assert.Equal(2, Count("LOOT: Dropped Ticket"));
		Assert.Equal(3, Count("LOOT: Dropped DiamondDrop"));
		// A new day: the initial loot again, until it drops; the normal loot is not tried.
		PlayerPrefs.SetString("Ticket Date", DateTime.Today.AddDays(-1).ToString());
		// The initial loot's chance is 0 by now, so no ticket drops and the stored date is not
		// updated.
		loot.TryDropTicket(at);
		Assert.Equal(2, Count("LOOT: Dropped Ticket"));
		Assert.Equal(DateTime.Today.AddDays(-1).ToString(), PlayerPrefs.GetString("Ticket Date"));
		IfPremium.enabled = true;
		loot.TryDropTicket(at);
		// With premium on, both ticket loots end up with the diamond loot's prefab.
		Assert.Same(loot.diamondLoot.lootDrop.prefab, loot.ticketLootInitial.lootDrop.prefab);
		Assert.Same(loot.diamondLoot.lootDrop.prefab, loot.ticketLootNormal.lootDrop.prefab);
	}

	[Fact]
	public void UnityAdsAndFlurryStartOnceAndEventsReachFlurry()
	{
		// Resets FlurryAnalyticsListener's private static _instanceFound before Build, so a value
		// left by an earlier test does not carry into this scene.
		typeof(FlurryAnalyticsListener).GetField("_instanceFound", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		Build();
		Assert.True(Advertisement.isInitialized);
		int inits = Count("UNITY ADS: initialized");
		Assert.NotNull(Find("Flurry"));
		// A second Flurry and a second InitUnityAds with another app id appear after start-up;
		// after a short wait the copy is gone, the first Flurry remains and Unity Ads is not
		// initialized again.
		var second = UnityEngine.Object.Instantiate(Find("Flurry"));
		var ads = new GameObject("Ads2").AddComponent<InitUnityAds>();
		ads.androidAppId = "2";
		Wait(0.1f);
		Assert.True(second == null);
		Assert.NotNull(Find("Flurry"));
		Assert.Equal(inits, Count("UNITY ADS: initialized"));
		// The event string "level:3:b" shows up as "level=3:b": only the first colon separates the
		// name from the value.
		Analytics.LogEvent("Level Up", "level:3:b");
		Assert.Equal(1, Count("FLURRY: Level Up (level=3:b)"));
	}

	[Fact]
	public void IFLiteKeepsObjectUnlessPremium()
	{
		Build();
		Assert.NotNull(Find("Lite"));
		IfPremium.enabled = true;
		// The copy made while premium is on is gone after a short wait, while the object built
		// before stays.
		var copy = UnityEngine.Object.Instantiate(Find("Lite"));
		Wait(0.1f);
		Assert.True(copy == null);
		Assert.NotNull(Find("Lite"));
	}
}
