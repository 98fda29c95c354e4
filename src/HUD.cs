/*
 * Game-screen HUD: on enable it resets the score if a free save is on, sets the next level-up
 * hundred and binds the shared pop-up's yes button to the main menu. Hits break hearts and can end
 * the game, and UpdateScore raises the score and levels up at each hundred. Update closes the app
 * if the score rises by 30 or more between two frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour {
	public Text score_text;

	public Hearts heats;
	public Meter meter;
	public Indicator indicator;
	public PopUp popUp;

	private SafeInt threshhold_;
	/// <summary>
	/// Last score Update has accepted, kept as a string and parsed again each frame.
	/// </summary>
	private string score;

	void Start () {
		
	}

	private void OnEnable() { 
		Debug.Log ("ENABLED");
		if (Controller_.AppController.saveMeForFreeEnabled == true) {
			Controller_.AppController.ResetScore ();
		}
		// The next hundred above the score, which a save keeps.
		threshhold_ = new SafeInt((Controller_.AppController.GetScore() / 100 + 1) * 100);
		SetScoreText(Controller_.AppController.GetScore());
		score = Controller_.AppController.GetScore().ToString();
		Controller_.AppController.PopUp.GetComponent<PopUp>().SetYesButtonEvent(yes);
	}
	// Update is called once per frame
	void Update () {
		if (int.Parse(score) != Controller_.AppController.GetScore ()) {
			if ((Controller_.AppController.GetScore () - int.Parse (score)) < 30) {
				score = Controller_.AppController.GetScore ().ToString ();
			} else {
				Application.Quit ();
			}
		}
	}

	public void SetScoreText(int score) {
		score_text.text = score.ToString();
	}

	public void UpdateHearts() {
		if (heats.CurrentHeartIndex() < 6) {
			heats.BreakHeart ();
			if (heats.CurrentHeartIndex() <= 2) {
				indicator.setImage(1);

			}

			if (heats.CurrentHeartIndex().Equals(0))
			{
				Debug.Log("GAME OVER");
				Controller_.AppController.GameOver();
			}
		}
	}

	public void UpdateScore (string zombieType) {
		Controller_.AppController.incrementScore(zombieType);
		SetScoreText(Controller_.AppController.GetScore());

		if (Controller_.AppController.GetScore() >= threshhold_.GetValue()) {
			Controller_.AppController.LevelUp();
			// Only one level-up happens per call: a jump from 290 to 410 moves the threshold from
			// 300 to 400, so the next point scored levels up again.
			threshhold_ += new SafeInt(100);
		}
	}
	public void BackButton() {
		Controller_.AppController.ShowPopUp();
	}

	public void yes() {
		Controller_.AppController.MainMenu ();
	}

}
