/*
 * Shows the banner and zeroes both request counters on start, and hides the banner on destroy,
 * logging any exception.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Ads : MonoBehaviour {

	// Use this for initialization
	void Start () {
		PelneVia.pelneVia.ShowBanner ();
		PelneVia.pelneVia.countRequestBanner = 0;
		PelneVia.pelneVia.countRequestInterstitial = 0;
	}

	public string sceneBannerId {
		get{
			// Joins scene and object names, as "Menu_Ads" for an object named Ads in scene Menu.
			return SceneManager.GetActiveScene().name + "_" + gameObject.name;
		}
	}

	void OnDestroy()
	{
		try{
			PelneVia.pelneVia.HideBanner();
		}catch(System.Exception e)
		{
			Debug.Log("OnDestroy in Ads method"+ e.Message);
		}
	}

}
