/*
 * Main menu: on enable it binds the shared pop-up's yes to quitting the app, clears the
 * button-press flag and hides the loader. Play shows the loader, waits one second, then starts the
 * game. Selector mirrors the toggle graphic and swaps the text colours, the arrows and the chosen
 * game type together, so the three stay in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

	public GameObject selector_button;

	public Text singlePlayer_text;
	public Text tournament_text;

	public Image SP_Arrow;
	public Image Tnmt_Arrow;

	void Start () {

	}

	private void OnEnable() {
		// HUD binds yes to the main menu, so yes does whatever the screen enabled last has set.
		Controller_.AppController.PopUp.GetComponent<PopUp>().SetYesButtonEvent(yes);
		Controller_.AppController.buttonPress = false;
		Controller_.AppController.HideLoader ();
	}


	// Update is called once per frame
	void Update () {
		// GetKey is true on every frame the key is held, so the pop-up is shown again each frame.
		if (Input.GetKey(KeyCode.Escape))
		{
			Controller_.AppController.ShowPopUp();
		}
	}

	public void Play()
	{	
		StartCoroutine (play_ ());
	}

	IEnumerator play_() {
		Controller_.AppController.ShowLoader ();
		yield return new WaitForSeconds(1);
		Controller_.AppController.Play ();
	}

	public void Selector()
	{

		// Negating the x scale mirrors the button horizontally.
		selector_button.transform.localScale = new Vector2(-selector_button.transform.localScale.x, selector_button.transform.localScale.y);
		switchColors();
		switchArrow();
		switchGameType();

	}

	private void switchColors()
	{
		Color aux;

		aux = tournament_text.color;
		tournament_text.color = singlePlayer_text.color;
		singlePlayer_text.color = aux;
	}

	private void switchArrow()
	{

		bool temp;

		temp = SP_Arrow.gameObject.activeSelf;
		SP_Arrow.gameObject.SetActive(Tnmt_Arrow.gameObject.activeSelf);
		Tnmt_Arrow.gameObject.SetActive(temp);

		Debug.Log("SP " + SP_Arrow.gameObject.activeSelf);
		Debug.Log("TNMNT " + Tnmt_Arrow.gameObject.activeSelf);
	}

	private void switchGameType()
	{
		if (Controller_.AppController.gameType.Equals(Controller_.GameType.Tournament))
		{
			Controller_.AppController.gameType = Controller_.GameType.SinglePlayer;
			Debug.Log("GAME TYPE" + Controller_.AppController.gameType );
		}
		else
		{
			// Any other game type is left unchanged.
			if (Controller_.AppController.gameType.Equals(Controller_.GameType.SinglePlayer))
			{
				Controller_.AppController.gameType = Controller_.GameType.Tournament;
				Debug.Log("GAME TYPE" + Controller_.AppController.gameType );
			}
		}
	}

	public void yes() {
		Debug.Log ("QUIT");
		Application.Quit ();
	}



}
