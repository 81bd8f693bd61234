/*
 * Checks the menu's store, ad, game-service and analytics paths by the calls they send to the
 * Android plugin and by the prefs and lives they change. Menu loads MainMenu fresh and swaps in a
 * blank game-over screen, and most tests start from it. A purchase pays out only when the plugin's
 * callback reports "id|1"; buying alone sends a request and changes nothing. The analytics test
 * follows one tracker across scene loads.
 */
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>Store, ads, game services and analytics, through the Android plugin stand-in.</summary>
public class StoreTests
{
	const string RemoveAds = "com.welverio.dropletjourney.removeads", FullLifes = "com.welverio.dropletjourney.fulllifes";

	/// <summary>
	/// Resets the game, loads MainMenu, lets one frame run so its managers wake, then replaces the
	/// game-over screen with an empty object.
	/// </summary>
	static SceneManager Menu()
	{
		Game.Reset();
		Engine.LoadScene("MainMenu");
		Engine.Frame();
		SceneManager menu = SceneManager.instance;
		menu.gameOverScreen = Scenes.Make("GameOver");
		return menu;
	}

	static TeensySocialManager Plugin => TeensySocialManager.getInstance;

	[Fact]
	public void BuyingGoesToTheStoreAndOnlyTheStoresAnswerPays()
	{
		SceneManager menu = Menu();
		// "<init>" stands for the plugin object being constructed, before any item or service
		// set-up calls.
		Assert.True(Game.Called("<init>"));
		Assert.True(Game.Called("setStoreItem", RemoveAds, "0") && Game.Called("setStoreItem", FullLifes, "1"));
		Assert.True(Game.Called("InitializeGooglePlayInappBilling", "PUBLIC-KEY"));
		Assert.True(Game.Called("InitPlayGameServices", "0"));
		LifeScript.lifes = 2;
		menu.BuyItems(FullLifes);
		menu.RemoveAds();
		Engine.Run(1f);
		Assert.True(Game.Called("BuyItemFromStore", FullLifes) && Game.Called("BuyItemFromStore", RemoveAds));
		// Only the requests are sent: lives stay at 2 and ads stay on until the store answers.
		Assert.Equal(2, LifeScript.lifes);
		Assert.Equal(0, PlayerPrefs.GetInt("ShowAds"));

		// A successful full-lifes answer adds five lives, 2 to 7, and unlocks the BuyLifes
		// achievement.
		Plugin.OnIabPurchaseFinished(FullLifes + "|1");
		Assert.Equal(7, LifeScript.lifes);
		Assert.True(Game.Called("UnlockAchievement", "android.BuyLifes"));
	}

	[Theory]
	[InlineData(RemoveAds + "|1", 1, 2, "RemoveAds")]
	[InlineData(FullLifes + "|1", 0, 7, "BuyLifes")]
	[InlineData(RemoveAds + "|0", 0, 2, null)]
	[InlineData(FullLifes + "|0", 0, 2, null)]
	public void PurchaseResults(string response, int showAds, int lifes, string achievement)
	{
		Menu();
		LifeScript.lifes = 2;
		Plugin.OnIabPurchaseFinished(response);
		Assert.Equal(showAds, PlayerPrefs.GetInt("ShowAds"));
		Assert.Equal(lifes, LifeScript.lifes);
		// Achievements containing "Square" are ignored, so only an unlock caused by the purchase
		// answer counts; a status of 0 must unlock nothing.
		Assert.Equal(achievement != null, Engine.AndroidCalls.Any(c => c.Method == "UnlockAchievement" && !((string)c.Args[0]).Contains("Square")));
		if (achievement != null) Assert.True(Game.Called("UnlockAchievement", "android." + achievement));
	}

	[Fact]
	public void RestoringBringsBackRemoveAdsAndNoAdShowsAfter()
	{
		SceneManager menu = Menu();
		Chartboost.cacheInterstitial(CBLocation.Default);
		menu.ShowAds();
		Assert.Single(Chartboost.Shown);
		// Showing the ad leaves an interstitial cached, so the later silence comes from the
		// restore and not from an empty cache.
		Assert.True(Chartboost.hasInterstitial(CBLocation.Default));

		// A restored remove-ads item turns ads off even with status 0, and neither ShowAds nor
		// ShowAdsNow shows a second interstitial.
		Plugin.onQueryInventoryFinished(RemoveAds + "|0");
		Assert.Equal(1, PlayerPrefs.GetInt("ShowAds"));
		menu.ShowAds();
		SceneManager.ShowAdsNow();
		Assert.Single(Chartboost.Shown);
	}

	[Fact]
	public void AWatchedAdGivesALifeAndNoAdGivesAToast()
	{
		Game.Reset();
		Engine.LoadScene("MainMenu");
		Engine.Frame();
		SceneManager menu = SceneManager.instance;
		menu.gameOverScreen = Scenes.Make("GameOver");
		LifeScript.lifes = 3;
		menu.freeLifeAd();
		Assert.Equal(4, LifeScript.lifes);
		Assert.True(Game.Called("UnlockAchievement", "android.GetFreeLife"));

		// The ad service has no ad to show.
		typeof(Advertisement).GetMethod("Reset", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
		menu.freeLifeAd();
		Assert.Equal(4, LifeScript.lifes);
		Assert.True(Game.Called("ShowToast", "Ads Not Available"));

		Chartboost.cacheInterstitial(CBLocation.Default);
		// With option 1, the first alert button shows a cached interstitial; the second buys
		// remove-ads and leaves option at 0.
		PlayerPrefs.SetInt("option", 1);
		Plugin.OnOtherBtnClickAlert("");
		Assert.Single(Chartboost.Shown);
		Plugin.OnOtherBtnClickAlert("");
		Assert.True(Game.Called("BuyItemFromStore", RemoveAds));
		Assert.Equal(0, PlayerPrefs.GetInt("option"));
	}

	[Fact]
	public void GameServicesReachThePluginWithTheirArguments()
	{
		SceneManager menu = Menu();
		PlayerPrefs.SetInt("CircleWorldLevelsUnlocked", 14);
		PlayerPrefs.SetInt("SquareWorldLevelsUnlocked", 6);
		// The score sent is the sum of both worlds' unlocks, 14 + 6 = 20, passed as a string.
		menu.SubmitScore();
		Assert.True(Game.Called("SubmitScore", "dropletjourney.levels", "20"));
		Assert.True(SceneManager.extraAds);
		Plugin.OpenUrl("http://example.com");
		Plugin.ShowToast("hello");
		// Numbers reach the plugin as strings, and the two flags as "1" for true and "0" for
		// false.
		Plugin.ScheduleNotification("Lives", "Full again", 1800, 7, "icon", true, false, new Texture2D(2, 2));
		Assert.True(Game.Called("OpenUrl", "http://example.com") && Game.Called("ShowToast", "hello"));
		Assert.True(Game.Called("ScheduleNotification", "Lives", "Full again", "1800", "7", "icon", "1", "0"));

		FieldInfo signedIn = typeof(TeensySocialManager).GetField("IsPlayerAuthenticated", BindingFlags.NonPublic | BindingFlags.Instance);
		// The text before the pipe becomes the player ID; an authentication failure clears the
		// signed-in flag.
		Plugin.onAuthenticateLocalPlayer("player42|Droplet");
		Assert.Equal("player42", typeof(TeensySocialManager).GetField("PlayerID", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Plugin));
		Assert.True((bool)signedIn.GetValue(Plugin));
		Plugin.onAuthenticationFailed("offline");
		Assert.False((bool)signedIn.GetValue(Plugin));
		Assert.Empty(Engine.Exceptions);

		// A scene whose scene manager wakes first and reads the plugin (an achievement) before the plugin's own Awake.
		Game.Reset();
		PlayerPrefs.SetInt("CircleWorldLevelsUnlocked", 10);
		// The scene manager is created before the other managers, and the plugin must still exist
		// and be constructed.
		Engine.Build(() => { Scenes.Make("early", null, null, typeof(SceneManager)); Scenes.Managers(); });
		Assert.True(Plugin);
		Assert.True(Game.Called("<init>"));
	}

	[Fact]
	public void ButtonsPressedInLevelsReachTheOneKeptAnalyticsTracker()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		GoogleAnalyticsV3 tracker = AnalyticsHandler.Instance.GetComponent<GoogleAnalyticsV3>();
		Game.Play();
		Assert.Contains("event: circlelevel2scene-r/Play Button Clicked", tracker.Hits);

		GameObject.Find("maingameobj").GetComponent<maingamescript>().startNextLevel();
		Engine.Run(0.5f);
		Assert.Equal("circlelevel3scene-r", Application.loadedLevelName);
		// After a level change exactly one AnalyticsHandler remains, and it keeps the same
		// tracker.
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.GetComponent<AnalyticsHandler>() != null);
		Assert.Same(tracker, AnalyticsHandler.Instance.GetComponent<GoogleAnalyticsV3>());
		Game.Play();
		// The button event is recorded under the scene it was pressed in, circle level 2, not the
		// scene it loads.
		Assert.Contains("event: circlelevel2scene-r/nextLevel Button Clicked", tracker.Hits);
		Assert.Contains("event: circlelevel3scene-r/Play Button Clicked", tracker.Hits);
		Assert.Contains("screen: circlelevel3scene-r", tracker.Hits);
		new GameObject("control").AddComponent<SceneControl>().LoadScene("MainMenu");
		Engine.Run(0.1f);
		// The tracker is expected to hold exactly two MainMenu screen hits after this load.
		Assert.Equal(2, tracker.Hits.Count(h => h == "screen: MainMenu"));
		Assert.Empty(Engine.Exceptions);
	}
}
