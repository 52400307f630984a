// Stand-in for Unity UI (UnityEngine.UI: Graphic, Text, Image) and Sprite: nothing is drawn; each
// keeps the values the game sets.
namespace UnityEngine
{
	public class Sprite : Object
	{
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}
}
