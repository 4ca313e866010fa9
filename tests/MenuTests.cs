/*
 * Tests GuiControl, the main menu. It has four menu objects, of which one shows at a time, three
 * info slides and a background GUITexture. Its buttons load scenes or quit, and Escape moves
 * between the main and exit menus.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Level
{
	GuiControl menu;

	public MenuTests ()
	{
		GameObject go = Make ("Menu", "Untagged", 0, 0);
		menu = go.AddComponent<GuiControl> ();
		menu.MainMenu = new GameObject ("main");
		menu.InfoMenu = new GameObject ("info");
		menu.SelectMenu = new GameObject ("select");
		menu.ExitMenu = new GameObject ("exit");
		menu.InfoSlides = new GameObject[] { new GameObject ("slide0"), new GameObject ("slide1"), new GameObject ("slide2") };
		menu.bg = go.AddComponent<GUITexture> ();
		go.SetActive (true);
	}

	/// <summary>
	/// The menus currently active, in a fixed order, for comparison with the one expected.
	/// </summary>
	GameObject[] Shown ()
	{
		return System.Array.FindAll (new GameObject[] { menu.MainMenu, menu.InfoMenu, menu.SelectMenu, menu.ExitMenu }, m => m.activeSelf);
	}

	[Fact]
	public void OneMenuShowsAtATimeAndTheButtonsLoadScenes ()
	{
		Engine.Frame (0.1f);
		// The background is stretched to the full 800 × 480 screen.
		Assert.Equal (new Rect (0, 0, Screen.width, Screen.height), menu.bg.pixelInset);
		menu.ShowSelectMenu ();
		Assert.Equal (new GameObject[] { menu.SelectMenu }, Shown ());
		menu.LoadLevelThree ();
		Assert.Equal ("3scene", Application.loadedLevelName);
		menu.LetsPlay ();
		Assert.Equal ("1scene", Application.loadedLevelName);

		// Escape from the select menu shows the exit menu; a second Escape returns to the main
		// menu.
		Engine.ReleaseKey (KeyCode.Escape);
		Engine.Frame (0.1f);
		Assert.Equal (new GameObject[] { menu.ExitMenu }, Shown ());
		Engine.ReleaseKey (KeyCode.Escape);
		Engine.Frame (0.1f);
		Assert.Equal (new GameObject[] { menu.MainMenu }, Shown ());
		menu.ExitS ();
		Assert.True (Application.quit);
	}

	[Fact]
	public void InfoSlidesWrapBothWays ()
	{
		// All slides start hidden, so the test sees exactly which ones the menu shows.
		foreach (GameObject slide in menu.InfoSlides)
			slide.SetActive (false);
		menu.ShowInfoMenu ();
		Assert.Equal (new GameObject[] { menu.InfoMenu }, Shown ());
		Assert.True (menu.InfoSlides [0].activeSelf);
		// From slide 0, minus wraps to the last slide and plus from there wraps back to 0.
		// Reopening the menu resets to slide 0.
		menu.SlideMinus ();
		Assert.Equal (new bool[] { false, false, true }, System.Array.ConvertAll (menu.InfoSlides, s => s.activeSelf));
		menu.SlidePlus ();
		Assert.Equal (new bool[] { true, false, false }, System.Array.ConvertAll (menu.InfoSlides, s => s.activeSelf));
		menu.SlidePlus ();
		Assert.Equal (new bool[] { false, true, false }, System.Array.ConvertAll (menu.InfoSlides, s => s.activeSelf));
		menu.ShowInfoMenu ();
		Assert.Equal (new bool[] { true, false, false }, System.Array.ConvertAll (menu.InfoSlides, s => s.activeSelf));
	}
}
