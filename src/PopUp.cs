using UnityEngine;
using UnityEngine.UI;

public class PopUp : MonoBehaviour {

	public delegate void MyDelegate();

	public Text message;

	MyDelegate yesEvent;

	public void SetYesButtonEvent(MyDelegate function){
		yesEvent = function;
	}

	public void SetMessage(string text){
		message.text = text;
	}

	public void Yes(){
		gameObject.SetActive (false);
		if (yesEvent != null) {
			yesEvent ();
		}
	}

	public void No(){
		gameObject.SetActive (false);
	}
}
