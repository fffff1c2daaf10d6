/*
 * Fills this object's Text once at Start with the china string for region "CN", otherwise with
 * origin.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeTextByRegion : MonoBehaviour
{
    private Text text;
    public string origin;
    public string china;

	private void Awake ()
	{
		text = GetComponent<Text> ();
	}
    
	private void Start()
	{
		if (PreciseLocale.GetRegion().Equals("CN"))
		{
			// Turns literal backslash-n pairs into real line breaks.
			text.text = china.Replace("\\n", "\n");
		}
		else
		{
			text.text = origin.Replace("\\n", "\n");
		}
	}
}
