// Stand-in for the Unity engine (not Unity's code): the UI components that the scripts use.
namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
	}
	public class Text : Graphic {
		string content = "";
		public string text { get { return content; } set { content = value ?? ""; } }
	}
	public class Image : Graphic { }
	public class RawImage : Graphic {
		public Texture texture;
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}
	/// <summary>
	/// No onClick here, unlike Unity's Button.
	/// </summary>
	public class Button : MonoBehaviour { }
}
