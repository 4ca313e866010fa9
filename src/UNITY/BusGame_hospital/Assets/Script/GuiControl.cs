/*
 * Drives the start menu: the Show methods keep exactly one of four panels active, and Escape
 * toggles between the exit panel and the main one. Info slides cycle with wraparound, and each
 * load method opens a scene by name. The background texture is stretched to the screen every
 * frame.
 */
using UnityEngine;

public class GuiControl : MonoBehaviour {
	public GameObject MainMenu;
	public GameObject InfoMenu;
	public GameObject SelectMenu;
	public GameObject ExitMenu;
	public GUITexture bg;
	
	public GameObject[] InfoSlides;
	int CurentInfo;
	bool isInfo = true;
	
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Resizing every frame keeps the background filling the screen after a resolution change.
		Rect fullRect = new Rect (0, 0, Screen.width, Screen.height);
		bg.pixelInset = fullRect;
		
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (ExitMenu.activeSelf) {
				ShowMainMenu ();
			} else {
				ShowExit ();
			}
		}
	}
	
	public void LoadLevelOne () {
		Application.LoadLevel ("1scene");
	}
	
	public void LoadLevelTwo () {
		Application.LoadLevel ("2scene");
	}
	
	public void LoadLevelThree () {
		Application.LoadLevel ("3scene");
	}
	
	public void LoadLevelFour () {
		Application.LoadLevel ("4scene");
	}
	
	public void LoadLevelFive () {
		Application.LoadLevel ("5scene");
	}
	
	public void LetsPlay () {
		Application.LoadLevel ("1scene");
	}
	
	public void ExitS () {
		Application.Quit ();
	}
	
	public void ShowExit () {
		ExitMenu.SetActive (true);
		MainMenu.SetActive (false);
		InfoMenu.SetActive (false);
		SelectMenu.SetActive (false);
	}
	
	public void ShowMainMenu () {
		ExitMenu.SetActive (false);
		MainMenu.SetActive (true);
		InfoMenu.SetActive (false);
		SelectMenu.SetActive (false);
	}
	
	public void ShowInfoMenu () {
		ExitMenu.SetActive (false);
		MainMenu.SetActive (false);
		InfoMenu.SetActive (true);
		SelectMenu.SetActive (false);
		// Hides the slide left active earlier before resetting to the first. InfoSlides needs at
		// least one entry.
		InfoSlides[CurentInfo].SetActive(false);
		CurentInfo = 0;
		InfoSlides[CurentInfo].SetActive(true);
	}
	
	public void ShowSelectMenu () {
		ExitMenu.SetActive (false);
		MainMenu.SetActive (false);
		InfoMenu.SetActive (false);
		SelectMenu.SetActive (true);
	}
	
	public void SlidePlus () {
		CurentInfo ++;
		
		// Wraps forward; with three slides, index 2 moves to 0.
		if (CurentInfo > InfoSlides.Length -1) {
			CurentInfo = 0;
		} 
		
		for (int i = 0; i < InfoSlides.Length; i ++) {
			if (i == CurentInfo) {
				InfoSlides [i].SetActive (true);
			} else {
				InfoSlides [i].SetActive (false);
			}
		}
	}
	
	public void SlideMinus () {
		CurentInfo --;
		
		if (CurentInfo < 0) {
			// Wraps backward; from 0 it goes to the last slide.
			CurentInfo = InfoSlides.Length -1;
		} 
		
		for (int i = 0; i < InfoSlides.Length; i ++) {
			if (i == CurentInfo) {
				InfoSlides [i].SetActive (true);
			} else {
				InfoSlides [i].SetActive (false);
			}
		}
	}
}
