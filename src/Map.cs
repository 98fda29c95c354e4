using UnityEngine;

public class Map : MonoBehaviour {

	public GameObject player;
	public Transform playerPosition;

	void Start () {
		
	}

	private void OnEnable() { 
		// Every enable puts the player back at the start transform.
		this.player.transform.position = playerPosition.position;
	}
	// Update is called once per frame
	void Update () {
		
	}
}
