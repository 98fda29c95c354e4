/*
 * Tracks the player's hearts and mirrors the count in a text label, with HUD.UpdateHearts breaking
 * one at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hearts : MonoBehaviour {

	private SafeInt currentHeart_;
	private SafeInt maxHearts_;

	public Text lifesLeft;

	void Start () {
		
	}

	private void OnEnable() { 
		maxHearts_ = new SafeInt(5);

		if (Controller_.AppController.saveMeForFreeEnabled == true) {
			currentHeart_ = new SafeInt(maxHearts_.GetValue());
		} else {
			// Without a free save, up to 3 hearts come out of the extra-life pool: a pool of 7
			// gives 3 and leaves 4, and a pool of 2 gives 2 and leaves 0.
			if (Controller_.AppController.extraLifes.GetTotalLifes().GetValue() > 0) {
				if (Controller_.AppController.extraLifes.GetTotalLifes().GetValue() < 3) {
					currentHeart_ = new SafeInt(Controller_.AppController.extraLifes.GetTotalLifes().GetValue());
				} else {
					currentHeart_ = new SafeInt(3);
				}
				Controller_.AppController.extraLifes.IncreaseLifes (-currentHeart_.GetValue ());
			} 
		}

		lifesLeft.text = currentHeart_.GetValue ().ToString ();
	
	}

	private void Update()
	{
	}

	public void BreakHeart() {
		this.currentHeart_ += new SafeInt(-1);
		lifesLeft.text = currentHeart_.GetValue ().ToString ();
	}

	public int CurrentHeartIndex () {
		return currentHeart_.GetValue();
	}
}
