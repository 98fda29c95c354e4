using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {

	public GameObject game;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Play() {
		// Activates the game; this menu object stays active.
		game.SetActive (true);
	}
}
