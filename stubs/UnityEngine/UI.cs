// Stand-in for Unity's UI components (Unity itself is not rebuilt here): what they hold, nothing drawn.
namespace UnityEngine.UI {

	public class Text : MonoBehaviour {
		public string text = "";
		public Color color = Color.black;
	}

	public class Image : MonoBehaviour {
		public Sprite sprite;
		public Color color = Color.white;
		public float fillAmount = 1;
	}

	public class InputField : MonoBehaviour {
		public string text = "";
		public bool interactable = true;
	}

	public class Scrollbar : MonoBehaviour {
		public float value;
	}

	public class ScrollRect : MonoBehaviour {
		public Scrollbar verticalScrollbar;
	}
}
