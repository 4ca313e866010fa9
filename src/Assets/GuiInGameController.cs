/*
 * Runs the in-level HUD and game state. Update counts the level timer down, LateUpdate pushes the
 * rounded seconds to a text object, and other objects report score, bonuses and the end of the
 * game through public methods. GameDone, ShowPause and HidePause share the isDone and pause flags
 * and Time.timeScale to decide which of the win, lose or pause panels is shown. A won game stores
 * the score in PlayerPrefs under per-scene keys, and the LoadLevel methods switch scenes.
 */
using UnityEngine;

public class GuiInGameController : MonoBehaviour
{
	
	public GameObject timeMesh;
	private bool isDone = false;
	private bool pause = false;
	/// <summary>
	/// Remaining level time in seconds; time holds its rounded value for display, e.g. 59.6 shows
	/// as 60.
	/// </summary>
	public float myTimer = 60.0f;
	 private int time =60;
	private int score =0;
	
	private GUIStyle style = new GUIStyle();
	private int speedbonus = 0;
	private int stylebonus = 0;
	
	
	public GameObject winmenu;
	public GameObject losemenu;
	public GameObject pausemenu;
	public GameObject menus;
	public GameObject gui;
	
	void OnGUI ()
	{
	}
	
	void Start ()
	{
		
		HidePause ();
		
		style.fontSize = 24;
		style.normal.textColor = Color.white;
		
		
	}
	
	
	/// <summary>
	/// Saves the score under the current scene's key and raises the best only when the new score is
	/// higher; PlayerPrefs.GetInt returns 0 for a missing key, so a first positive win becomes the
	/// best. Scenes other than 1scene to 5scene store nothing.
	/// </summary>
	private void SetLevelScore ()
	{
		
		string nameScene = Application.loadedLevelName;
		
		if (nameScene == "1scene") {
			PlayerPrefs.SetInt ("1LevelScore", score);
			
			int t = PlayerPrefs.GetInt ("1LevelBest");
			if (t < score) {
				PlayerPrefs.SetInt ("1LevelBest", score);
			
			}
		}
		
		if (nameScene == "2scene") {
			PlayerPrefs.SetInt ("2LevelScore", score);
		
			int t = PlayerPrefs.GetInt ("2LevelBest");
		
			Debug.Log (t);
		
			if (t < score) {
				PlayerPrefs.SetInt ("2LevelBest", score);
			
			}
		}
		if (nameScene == "3scene") {
			PlayerPrefs.SetInt ("3LevelScore", score);
		
			int t = PlayerPrefs.GetInt ("3LevelBest");
			if (t < score) {
				PlayerPrefs.SetInt ("3LevelBest", score);
			
			}
		
		}
		
		if (nameScene == "4scene") {
			PlayerPrefs.SetInt ("4LevelScore", score);
		
			int t = PlayerPrefs.GetInt ("4LevelBest");
			if (t < score) {
				PlayerPrefs.SetInt ("4LevelBest", score);
			
			}
		}
		if (nameScene == "5scene") {
			PlayerPrefs.SetInt ("5LevelScore", score);
		
			int t = PlayerPrefs.GetInt ("5LevelBest");
			if (t < score) {
				PlayerPrefs.SetInt ("5LevelBest", score);
			
			}
		}
		
		
	}
	
	
	void LateUpdate ()
	{
		
		SetTimeText ();
	
	}

	
	private void SetTimeText ()
	{
		
		if (timeMesh.active) {
			
			timeMesh.SendMessage ("SetText", "Time: " + time + "s");
		
		}
	
	}

	void Update ()
	{
		
		// The countdown stops while paused or finished; once myTimer reaches zero the else branch
		// ends the game as a loss.
		if (myTimer > 0.0f & !isDone & !pause) {
			myTimer -= Time.deltaTime;
			time = Mathf.RoundToInt (myTimer);
		} else if (myTimer <= 0.0f) {
			GameDone (false);
			
		}
		
		
		// Escape toggles pause, judged by whether the pause panel is currently visible.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			
			if (pausemenu.activeSelf) {
				
				HidePause ();
					
			}else{	
			ShowPause ();
				
			}
		}
	}
	
	/// <summary>
	/// isDone is set first so later ShowPause and HidePause calls leave timeScale and the end menus
	/// alone.
	/// </summary>
	public void GameDone (bool win)
	{
		
		isDone = true;
		
		if (win) {
			SetLevelScore ();	
			ShowMenu (true);
		} else {
			ShowMenu (false);
		}
		
		
	}
	
	public void SetScore (int count)
	{
		
		score = count;
	
	}
	
	public void CancelGame (bool win)
	{
		GameDone (win);
	}
	
	public void AllDone ()
	{
		GameDone (true);
	}
	
	public void OutPassagers (int count)
	{
		score += count;
	}
	
	public void AddOffense ()
	{
		score--;
	}
	

	
	
	
	public void SetSpeedBonus (int count)
	{
		speedbonus = count;
	}
	
	public void SetStyleBonus (int count)
	{
		stylebonus = count;
	
	}
	
	
	
	public int GetScore ()
	{
	
		return score;
	}
	
	public int GetSpeedBonus ()
	{
	
		return speedbonus;
	}
	
	public int GetStyleBonus ()
	{
		return stylebonus;
	}
	
	
	

	
	private void ShowMenu (bool win)
	{
		
		// A timeScale of zero freezes deltaTime-driven motion behind the end menu.
		Time.timeScale = 0;
		
		if (win) {

			menus.SetActive (true);
			gui.SetActive (false);
			pausemenu.SetActive (false);
			winmenu.SetActive (true);
			losemenu.SetActive (false);
			
		} else {
			
			menus.SetActive (true);
			gui.SetActive (false);
			pausemenu.SetActive (false);
			winmenu.SetActive (false);
			losemenu.SetActive (true);
		}
		
	}
	
	private void ShowPause ()
	{
		// The flag is set even after the game ends, which also halts the countdown branch in
		// Update.
		pause = true;
		if (!isDone) {
		
			Time.timeScale = 0;
			// Tells other components on this same object to brake or release while paused.
			transform.gameObject.SendMessage ("forceBrake", true);
			gui.SetActive (false);
			
			menus.SetActive (true);
			winmenu.SetActive (false);
			losemenu.SetActive (false);
			pausemenu.SetActive (true);
		}	
		
	}
	
	/// <summary>
	/// Start calls this too, so every level begins with timeScale 1, the HUD visible and only the
	/// menu container active. After the game ends it only hides the pause panel, leaving the win or
	/// lose panel in place.
	/// </summary>
	private void HidePause ()
	{
		pause = false;
		if (!isDone) {
			
			Time.timeScale = 1;
			transform.gameObject.SendMessage ("forceBrake", false);
			
			gui.SetActive (true);	
			
			menus.SetActive (true);
			winmenu.SetActive (false);
			losemenu.SetActive (false);
			pausemenu.SetActive (false);
		}else{	
			pausemenu.SetActive (false);
		}
		
	}
	
	
	public void Contune ()
	{
		HidePause ();
	}
	
	public void LoadLevelMenu ()
	{
		Application.LoadLevel ("Menu");
	}
	
	public void LoadLevelOne ()
	{
		// The banner request follows the scene load request.
		Application.LoadLevel ("1scene");
		OSHookBridge.TryToShowBanner();
	}
	
	public void LoadLevelTwo ()
	{
		Application.LoadLevel ("2scene");
		OSHookBridge.TryToShowBanner();
	}
	
	public void LoadLevelThree ()
	{
		Application.LoadLevel ("3scene");
		OSHookBridge.TryToShowBanner();
	}
	
	public void LoadLevelFour ()
	{
		Application.LoadLevel ("4scene");
		OSHookBridge.TryToShowBanner();
	}
	
	public void LoadLevelFive ()
	{
		Application.LoadLevel ("5scene");
		OSHookBridge.TryToShowBanner();
	}
}
