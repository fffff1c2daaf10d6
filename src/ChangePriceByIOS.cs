/*
 * Shows one of two price strings on this object's Text each time it is enabled: ios_price on
 * iPhone player builds, origin_price elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangePriceByIOS : MonoBehaviour
{
    private Text text;
    public string origin_price;
    public string ios_price;

	private void Awake ()
	{
		text = GetComponent<Text> ();
	}
    
	void OnEnable()
    {
        // Does nothing if the object has no Text component.
        if(text != null)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                text.text = ios_price;
            }
            else
            {
                text.text = origin_price;
            }
        }

    }
}
