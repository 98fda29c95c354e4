/*
 * Runs one game session whenever the object is enabled. It resets the session state on the shared
 * controller, switches on the next map in a rotation and, in tournament mode, watches the
 * connection. ShowNumber spawns floating score effects, and a lost connection ends in a popup
 * whose button returns to the main menu.
 */
using UnityEngine;
using System.Collections;
using Essentials;
using System.Collections.Generic;

public class Game : Essetials {

	public List<GameObject> maps;
	public GameObject[] numbers;

	//particle gameobjects

	public GameObject addition;

	/// <summary>
	/// Starting at -1 makes the first enable pick map 0.
	/// </summary>
	int count = -1;
	void Awake(){
	}
	// Use this for initialization
	void Start () {
	}

	void OnEnable(){
		Controller_.AppController.HideLoader ();

		Controller_.AppController.PowerUpzombiesShot = 0;
		Controller_.AppController.saveMeForFreeEnabled = true;

		Controller_.AppController.time = Time.time;
		count++;

		// The index steps through 0 to 8 and back to 0, so maps must hold at least nine entries.
		if (count > 8) {
			count = 0;
		}

		Controller_.AppController.rateOfZombie = Controller_.AppController.initialRateOfZombie;

		GetAMap ();

		if (Controller_.AppController.gameType.Equals (Controller_.GameType.Tournament))
			StartCoroutine (CheckForInternet (3)); 

	}

	// Update is called once per frame
	void Update () {

		if (Input.GetKey (KeyCode.Escape)) {
			Controller_.AppController.ShowPopUp ();
		}

	}

	void GetAMap(){

		foreach (GameObject map in maps) {
			
			map.SetActive (false);
		}

		maps [count].SetActive (true);
	}

	//show the float details in terms
	public void ShowNumber(int number, Vector2 position, float duration){

		// This moves the template objects themselves before copying them, so each spawn leaves the
		// templates where it last placed them. The addition effect sits one unit left of the
		// number.
		addition.transform.position = new Vector2 (position.x - 1 , position.y);

		Instantiate (addition);

		numbers [number].transform.position = position;

		Instantiate (numbers [number]);
	}

	IEnumerator CheckForInternet(float interval){

		// This polls every interval seconds; the first failed check ends the loop, and the popup
		// then appears once.
		while (IsInternetConnection ()) {
			yield return new WaitForSeconds (interval);
		}

		Controller_.AppController.PopUp_3.GetComponent<PopUp> ().SetMessage ("Internet Not Connected/Rechable");
		Controller_.AppController.PopUp_3.GetComponent<PopUp> ().SetYesButtonEvent (Event);
		Controller_.AppController.PopUp_3.SetActive (true);
	}

	public void Event(){
		Controller_.AppController.MainMenu ();
	}
}
