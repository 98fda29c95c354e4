/*
 * Power-up countdown bar: Play shows the icon and starts a fill that Update lerps from maximum to
 * minimum, and Stop hides the bar once the time runs out or the fill reaches 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class Meter : MonoBehaviour {
	
	public Image powerUpIcon;
	public Image Fill;
	public GameObject meter_;
	public float minimum;
	public float maximum = 1f;
	public float duration;
	public bool enable;

	/// <summary>
	/// Static, so every Meter shares one progress value.
	/// </summary>
	private static float t = 0;
	
	void Start () {
	}
	
	private void OnEnable() { 
		enable = false;
		t = 0;
		Hide();
	}
	// Update is called once per frame
	void Update () {
		UpdateMeter();
	}
	
	private void UpdateMeter() {
		if (enable) {
			Fill.fillAmount = Mathf.Lerp (maximum, minimum, t);
			Debug.Log("FIll " + Fill.fillAmount);
			t += Time.deltaTime / duration;

			if (t >= 1 || Fill.fillAmount <= 0) {
				Stop();
			}
		}
		
	}
	
	public void Play(float duration, Sprite sprite) {
		powerUpIcon.sprite = sprite;
		enable = true;
		Show();
		Fill.fillAmount = 1;
		t = 0;
		// Adds 10 seconds, so Play(5, s) runs for 15.
		this.duration = duration + 10f;

	}
	
	public void Stop() {
		enable = false;
		t = 0;
		Hide();
	}
	
	private void Show() {
		meter_.SetActive(true);
	}
	
	private void Hide() {
		meter_.SetActive(false);
	}
}
