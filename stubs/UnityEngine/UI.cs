// Stand-in for the Unity engine's UI module (UnityEngine.UI): Text and Image keep what is set on them and
// draw nothing. Not Unity's code: written from the game's scripts' calls.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
}
