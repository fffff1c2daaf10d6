/*
 * Sets this object's UI Image sprite once at Start: the china sprite when PreciseLocale reports
 * region "CN", otherwise origin.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeImageByRegion : MonoBehaviour
{
    private Image image;
    public Sprite origin;
    public Sprite china;

	private void Awake ()
	{
		image = GetComponent<Image> ();
	}
    
	private void Start()
	{
		if (PreciseLocale.GetRegion().Equals("CN"))
		{
			image.sprite = china;
		}
		else
		{
			image.sprite = origin;
		}
	}
}
