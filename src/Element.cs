/*
 * Shows one leaderboard row: setData fills in the name, score, rank and a badge chosen by rank,
 * and starts a photo download. The default profile picture set in Start stays in place until the
 * download succeeds, and a failed download puts it back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Element : MonoBehaviour {

	public Text Username;
	public Text Score;
	public Text Rank;
	public Image photo;
	public Image badge;

	public Sprite badge1;
	public Sprite badge2;

	// Use this for initialization
	void Start () {

		photo.color = Color.white;
		photo.sprite = Controller_.AppController.DefaultProfilePic;
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void setData(string username,string score, string photoURL,int rank){

		this.Username.text = username;
		// The score arrives as preformatted text and is only prefixed, never parsed.
		this.Score.text = "Score : " + score;
		this.Rank.text = rank.ToString();

		//rank 10 or better gets level 1;
		if (rank < 11) {
			this.badge.sprite = badge1;
		} else {
			this.badge.sprite = badge2;
		}

		if(!string.IsNullOrEmpty(photoURL)){
			StartCoroutine (LoadPhoto (photoURL));
		}
	}

	IEnumerator LoadPhoto(string photoURL){

		WWW request = new WWW (photoURL);
		yield return request;

		if (request.isDone && string.IsNullOrEmpty (request.error)) {

			// A zero pivot anchors the sprite at its bottom-left corner, and the rectangle covers
			// the whole downloaded texture.
			Sprite spritePhoto = Sprite.Create (request.texture, new Rect (0, 0, request.texture.width, request.texture.height), Vector2.zero);
			photo.sprite = spritePhoto;

		} else {
			photo.sprite = Controller_.AppController.DefaultProfilePic;
		}

	}

}
