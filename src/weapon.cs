using UnityEngine;

public class weapon : MonoBehaviour {

	// degrees a second that the bow turns down while the Down button is held
	public float downSpeed = 45f;

	float angle;
	bool rotateDown;

	void Update () {
		if (rotateDown) {
			angle -= downSpeed * Time.deltaTime;
			transform.rotation = Quaternion.Euler (0, 0, angle);
		}
	}

	public void StartDownRotation(){
		rotateDown = true;
	}

	public void StopDownRotation(){
		rotateDown = false;
	}
}
