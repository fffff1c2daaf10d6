// Stand-in for Unity's UI (UnityEngine.UI): the Image and Text components, with the members the scripts set.
namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite { get; set; }
	}

	public class Text : MonoBehaviour
	{
		public string text { get; set; }
	}
}
