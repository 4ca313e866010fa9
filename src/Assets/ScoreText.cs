/*
 * Shows either the last or the best saved score for the loaded scene, read once from PlayerPrefs
 * in Start and chosen by the best flag.
 */
using UnityEngine;

public class ScoreText : MonoBehaviour
{
	
	private TextMesh text;
	public bool best;
	
	void Start ()
	{
		text = transform.gameObject.GetComponent<TextMesh> ();
		
		// The text is set once; later changes to PlayerPrefs do not refresh it.
		if (best) {
			text.text = string.Empty + GetLevelBest ();
		} else {
			text.text = string.Empty + GetLevelScore ();
		}
		
	}
	
	void LateUpdate ()
	{
	
		
	}

	/// <summary>
	/// Reads the score key matching the scene name. A scene outside 1scene to 5scene keeps the
	/// default "0", and a missing key also reads as 0.
	/// </summary>
	private string GetLevelScore ()
	{
		
		string nameScene = Application.loadedLevelName;
		string score = "0";
		if (nameScene == "1scene") {
			score = string.Empty + PlayerPrefs.GetInt ("1LevelScore");
		}
		
		if (nameScene == "2scene") {
			score = string.Empty + PlayerPrefs.GetInt ("2LevelScore");
		}
		if (nameScene == "3scene") {
			score = string.Empty + PlayerPrefs.GetInt ("3LevelScore");
		}
		
		if (nameScene == "4scene") {
			score = string.Empty + PlayerPrefs.GetInt ("4LevelScore");
		}
		
		
		if (nameScene == "5scene") {
			score = string.Empty + PlayerPrefs.GetInt ("5LevelScore");
		}
		
		
		return score;
			
	}

	/// <summary>
	/// Works like GetLevelScore but reads the best-score keys written when a level is won.
	/// </summary>
	private string GetLevelBest ()
	{
		
		string nameScene = Application.loadedLevelName;
		string score = "0";
		if (nameScene == "1scene") {
			score = string.Empty + PlayerPrefs.GetInt ("1LevelBest");
		}
		
		if (nameScene == "2scene") {
			score = string.Empty + PlayerPrefs.GetInt ("2LevelBest");
		}
		if (nameScene == "3scene") {
			score = string.Empty + PlayerPrefs.GetInt ("3LevelBest");
		}
		
		if (nameScene == "4scene") {
			score = string.Empty + PlayerPrefs.GetInt ("4LevelBest");
		}
		
		
		if (nameScene == "5scene") {
			score = string.Empty + PlayerPrefs.GetInt ("5LevelBest");
		}
		
		
		return score;
			
	}
}
