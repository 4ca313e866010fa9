/*
 * Tests MAIN's game script and the ad bridge. It covers the clock, win and lose, and scores and
 * bests stored under keys named from the scene's number. It also covers level buttons that ask for
 * a full-screen banner, the result-screen meshes, the timed intro message, and OSHookBridge's
 * calls into AppsgeyserSDK.
 */
using com.appsgeyser.sdk;
using UnityEngine;
using Xunit;

public class LevelTests : Level
{
	[Fact]
	public void ClockCountsDownToTheLoseMenu ()
	{
		// A 3 s clock shows 2s after one 1 s frame. Four seconds in it reads 0s, not a negative,
		// the lose menu shows and time stops.
		GuiInGameController gui = MainObject (3);
		Engine.Frame (1);
		Assert.Equal ("Time: 2s", Text (gui.timeMesh));
		Assert.True (gui.gui.activeSelf);
		Engine.Frames (3, 1);
		Assert.Equal ("Time: 0s", Text (gui.timeMesh));
		Assert.True (gui.losemenu.activeSelf);
		Assert.False (gui.winmenu.activeSelf);
		Assert.Equal (0, Time.timeScale);
	}

	[Fact]
	public void WinStoresTheScoreAndRaisesTheBestOnlyWhenBeaten ()
	{
		Application.loadedLevelName = "3scene";
		PlayerPrefs.SetInt ("3LevelBest", 9);
		GuiInGameController gui = MainObject ();
		Engine.Frame (0.1f);
		// 5 is below the stored best of 9, so only the score changes; 12 beats it and becomes the
		// best.
		gui.gameObject.SendMessage ("SetScore", 5);
		gui.gameObject.SendMessage ("GameDone", true);
		Assert.Equal (5, PlayerPrefs.GetInt ("3LevelScore"));
		Assert.Equal (9, PlayerPrefs.GetInt ("3LevelBest"));
		Assert.True (gui.winmenu.activeSelf);
		Assert.False (gui.losemenu.activeSelf);

		gui.SetScore (12);
		gui.GameDone (true);
		Assert.Equal (12, PlayerPrefs.GetInt ("3LevelBest"));
	}

	[Fact]
	public void LevelButtonsLoadTheirSceneAndAskForTheBanner ()
	{
		GuiInGameController gui = MainObject ();
		int banners = AppsgeyserSDK.banners;
		// A level button loads 4scene and asks for one banner; the menu button loads Menu without
		// one.
		gui.LoadLevelFour ();
		Assert.Equal ("4scene", Application.loadedLevelName);
		Assert.Equal (banners + 1, AppsgeyserSDK.banners);
		gui.LoadLevelMenu ();
		Assert.Equal ("Menu", Application.loadedLevelName);
		Assert.Equal (banners + 1, AppsgeyserSDK.banners);
	}

	[Fact]
	public void ABannerThatFailsIsLoggedAndTheLevelStillLoads ()
	{
		// Listing the SDK class as missing makes AndroidJavaClass throw. The test expects the
		// error logged as ShowFullScreenBanner failed, and 2scene still loads.
		AndroidJavaClass.missing.Add ("com.appsgeyser.sdk.AppsgeyserSDK");
		MainObject ().LoadLevelTwo ();
		Assert.Equal ("2scene", Application.loadedLevelName);
		Assert.Contains ("Error: ShowFullScreenBanner failed", Engine.log);
	}

	[Fact]
	public void ResultScreenShowsTheScoreTheBestAndTheBonuses ()
	{
		Application.loadedLevelName = "2scene";
		PlayerPrefs.SetInt ("2LevelScore", 7);
		PlayerPrefs.SetInt ("2LevelBest", 11);
		GuiInGameController gui = MainObject ();
		gui.SetSpeedBonus (3);
		gui.SetStyleBonus (4);
		GameObject score = Mesh ("score"), best = Mesh ("best"), speed = Mesh ("speed"), style = Mesh ("style");
		score.AddComponent<ScoreText> ();
		best.AddComponent<ScoreText> ().best = true;
		// Each bonus mesh is switched off while its type is set, so it becomes active only once
		// configured.
		speed.SetActive (false);
		speed.AddComponent<ScoreBonus> ().type = BonusType.Speed;
		speed.SetActive (true);
		style.SetActive (false);
		style.AddComponent<ScoreBonus> ().type = BonusType.Style;
		style.SetActive (true);
		// One frame fills each mesh from the stored score and best and from the bonuses set on
		// MAIN.
		Engine.Frame (0.1f);
		Assert.Equal ("7", Text (score));
		Assert.Equal ("11", Text (best));
		Assert.Equal ("3", Text (speed));
		Assert.Equal ("4", Text (style));
	}

	[Fact]
	public void IntroMessageIsDrawnForItsTimeOnly ()
	{
		GameObject go = Make ("intro", "Untagged", 0, 0);
		hardday intro = go.AddComponent<hardday> ();
		intro.message = "Hard day";
		intro.myTimer = 2;
		go.SetActive (true);
		// At 1 s of its 2 s the message is drawn; by 3 s it is not.
		Engine.Frame (1);
		Assert.Contains (Engine.drawn, d => d.Value == "Hard day");
		Engine.Frames (2, 1);
		Assert.DoesNotContain (Engine.drawn, d => d.Value == "Hard day");
	}

	[Fact]
	public void BridgeReachesTheSdkAndRelaysMessages ()
	{
		// The key reaches AppsgeyserSDK, and an empty key is refused.
		Assert.True (OSHookBridge.SendApiKey ("key-1"));
		Assert.Equal ("key-1", AppsgeyserSDK.apiKey);
		Assert.False (OSHookBridge.SendApiKey (string.Empty));
		int banners = AppsgeyserSDK.banners;
		OSHookBridge.ShowFullScreenBanner ();
		Assert.Equal (banners + 1, AppsgeyserSDK.banners);
		Assert.True (OSHookBridge.ReturnBool ());
		GameObject time = Mesh ("TimeText");
		// Relayed through Bridge.SendUnityMessage to the active TimeText object, whose
		// setTextToMesh writes the text.
		OSHookBridge.SendUnityMessage ("TimeText", "SetText", "Time: 9s");
		Assert.Equal ("Time: 9s", Text (time));
	}
}
