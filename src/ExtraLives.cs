/*
 * Keeps the extra-life counts in SecurePlayerPrefs under two string keys and mirrors them into
 * SafeInt fields. The constructor seeds any missing key with "0" and then loads both.
 * IncreaseLifes writes the new totals back and reloads through SetValues, so the fields are always
 * rebuilt from storage rather than changed in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtraLives{

	SafeInt lifesLeft;
	SafeInt totalLifes;

	/// <summary>
	/// Static, so any scene can register the label that shows the total once and every instance
	/// updates it.
	/// </summary>
	public static Text storeButton_Text_Tournament_Main;

	public ExtraLives(){

		Debug.Log ("INSTANCE : ExtraLifes");
		if (!SecurePlayerPrefs.HasKey ("x452s")) {
			Debug.Log ("x452s Key does not exists");
			SecurePlayerPrefs.SetString ("x452s", "0", "PREFS_PASSWORD_PLACEHOLDER");
		}
		if (!SecurePlayerPrefs.HasKey ("x453s")) {
			Debug.Log ("x453s Key does not exists");
			SecurePlayerPrefs.SetString ("x453s", "0", "PREFS_PASSWORD_PLACEHOLDER");
		}
		SetValues ();
	}

	public SafeInt GetLifesLeft(){
		return lifesLeft;
	}

	public SafeInt GetTotalLifes(){
		return totalLifes;
	}

	public void IncreaseLifes(int value){
		// Both counts rise by the same amount; for example, total 2 and left 1 with value 3 become
		// 5 and 4.
		SecurePlayerPrefs.SetString ("x452s",(totalLifes.GetValue () + value).ToString(), "PREFS_PASSWORD_PLACEHOLDER");
		SecurePlayerPrefs.SetString ("x453s",(lifesLeft.GetValue () + value).ToString(), "PREFS_PASSWORD_PLACEHOLDER");

		PlayerPrefs.Save ();
		SetValues ();
	}
		
	void SetValues(){

		Debug.Log ("INSTANCE : ExtraLifes : SetValues" + int.Parse (SecurePlayerPrefs.GetString ("x452s", "PREFS_PASSWORD_PLACEHOLDER"))+", "+int.Parse (SecurePlayerPrefs.GetString ("x453s", "PREFS_PASSWORD_PLACEHOLDER")));
		// int.Parse throws if the stored text is not a whole number.
		totalLifes = new SafeInt (int.Parse (SecurePlayerPrefs.GetString ("x452s", "PREFS_PASSWORD_PLACEHOLDER")));
		lifesLeft = new SafeInt (int.Parse (SecurePlayerPrefs.GetString ("x453s", "PREFS_PASSWORD_PLACEHOLDER")));

		SetTextField ();

	}

	public void PrintValues(){

		Debug.Log ("TOTAL LIFES " + totalLifes.GetValue());

		Debug.Log ("LIFES LIFES " + lifesLeft.GetValue());
	}

	public void SetTextField(){

		// When no label has been registered yet, only the stored values change.
		if (storeButton_Text_Tournament_Main != null) {
			storeButton_Text_Tournament_Main.text = totalLifes.GetValue () + "";
		}
	}
}
