using UnityEngine;
using UnityEngine.UI;

public class Indicator : MonoBehaviour {

	public Image image;
	public Sprite[] images;

	public void setImage(int index){
		image.sprite = images [index];
	}
}
