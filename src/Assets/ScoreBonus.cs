/*
 * Shows the speed or style bonus, chosen by type, from the GuiInGameController on the MAIN-tagged
 * object, read once in Awake.
 */
using UnityEngine;

public class ScoreBonus : MonoBehaviour
{
	
	private GameObject main;
	public BonusType type;
	private TextMesh text;
	
	
	void Awake ()
	{
		text = transform.gameObject.GetComponent<TextMesh> ();
		main = GameObject.FindGameObjectWithTag ("MAIN");
		
		GuiInGameController GuiInGameController = main.GetComponent<GuiInGameController> ();
		if (type == BonusType.Speed) {
			// Appending string.Empty turns the int into text.
			text.text = GuiInGameController.GetSpeedBonus () + string.Empty;
			
		}
		if (type == BonusType.Style) {
			text.text = GuiInGameController.GetStyleBonus () + string.Empty;
			
		}
		
		
	}
	
	
}
