/*
 * Runs the game-over screen. When it is enabled, it decides whether to offer the free save, shows
 * the score, turns off multitouch and logs analytics. Every frame it relabels the save button from
 * the stored life total. SaveMe sends the player to the store when no lives are left, and
 * otherwise clears the free-save flag and resumes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

public class GameOver : MonoBehaviour {

	public Text score_text;
	public GameObject saveMeForFreeButton;

	Text saveMeButton_Text;
	SafeInt giveLifes; 

	void Awake(){	
	}
	// Use this for initialization
	void Start () {
		
	}

	void OnEnable(){

		Debug.Log("SAVE ME FOR FREE "+Controller_.AppController.saveMeForFreeEnabled);

		// A false flag means the save was already used this run: the button is hidden and the flag
		// is reset for the next run. When the flag is true, the button shows only if an ad is
		// ready.
		if (!Controller_.AppController.saveMeForFreeEnabled) {
			saveMeForFreeButton.SetActive (false);
			Controller_.AppController.saveMeForFreeEnabled = true;
		} else {

			if (isAdReady ()) {
				saveMeForFreeButton.SetActive (true);
			} else {
				saveMeForFreeButton.SetActive (false);
			}
		}

		score_text.text = "Score : "+Controller_.AppController.GetScore ();

		Input.multiTouchEnabled = false;

		//Do the ananlytics count for the removal of all the zombies from the screen.

		Analytics.CustomEvent ("ZombiePoweUpShot", new Dictionary<string,object>{ 
			{ "Count" , Controller_.AppController.PowerUpzombiesShot } 
		});

		// Update reads this cached label every frame, so it depends on OnEnable having run first.
		saveMeButton_Text = saveMeForFreeButton.transform.GetChild (0).gameObject.GetComponent<Text>();

	}
	// Update is called once per frame
	void Update () {

		if (Controller_.AppController.extraLifes.GetTotalLifes().GetValue()>0) {
			// The label is capped at three: a total of 2 shows "Get 2 Live(s)", 5 shows "Get 3
			// Lives" and 0 shows "Save Me".
			if (Controller_.AppController.extraLifes.GetTotalLifes().GetValue() < 3) {
				saveMeButton_Text.text = "Get "+Controller_.AppController.extraLifes.GetTotalLifes().GetValue()+" Live(s)";
			} else {
				saveMeButton_Text.text = "Get 3 Lives";
			}
		} else {
			saveMeButton_Text.text = "Save Me";
		}

	}

	public void Replay(){

		bool ButtonPressed = true;

		Analytics.CustomEvent ("Replay", new Dictionary<string,object>{ 
			{ "ButtonPressed" , ButtonPressed } 
		});

		Controller_.AppController.Replay ();
	}

	public void MainMenu(){
		Controller_.AppController.MainMenu ();
	}

	public void ShowAd(){
		Controller_.AppController.ShowVideoAd ();
	}

	public void SaveMe(){

		//save me for free

		if (Controller_.AppController.extraLifes.GetTotalLifes ().GetValue () <= 0) {
			Controller_.AppController.ShowStore ();
		} else {
			// Clearing the flag makes the next game-over screen hide the free-save button.
			Controller_.AppController.saveMeForFreeEnabled = false;
			Controller_.AppController.ResumeGame ();
		}
	}

	public void WinPrizes(){
		Controller_.AppController.MoreGames ();
	}

	public bool isAdReady(){

		if (!Advertisement.IsReady ()) {
			return false;
		}

		return true;
	}
}
