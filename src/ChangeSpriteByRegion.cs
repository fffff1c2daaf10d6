/*
 * Sets this object's SpriteRenderer sprite once at Start: china when PreciseLocale reports region
 * "CN", otherwise origin.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeSpriteByRegion : MonoBehaviour
{
    private SpriteRenderer image;
    public Sprite origin;
    public Sprite china;

	private void Awake ()
	{
		image = GetComponent<SpriteRenderer> ();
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
