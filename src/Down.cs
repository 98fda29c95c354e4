using UnityEngine;

public class Down : MonoBehaviour {

	public weapon BowAndArrowSystem;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Holding the button rotates the bow down; the rotation stops only when the press is released.
	/// </summary>
	void OnMouseDown(){
		BowAndArrowSystem.StartDownRotation ();
	}

	void OnMouseUp(){
		BowAndArrowSystem.StopDownRotation ();
	}
}
