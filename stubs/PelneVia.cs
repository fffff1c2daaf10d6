// Stand-in for the PelneVia ad and analytics SDK. The banner and the events print one line each; the level-ad
// data is plain data that the host fills, as the ad server would.
using System.Net.NetworkInformation;
using UnityEngine;

public class PelneVia
{
	public class LevelAds
	{
		public string url;
		public string image;
	}

	public class DataInfo
	{
		public LevelAds levelAds = new LevelAds();
	}

	public static PelneVia pelneVia = new PelneVia();

	public int countRequestBanner;
	public int countRequestInterstitial;
	public DataInfo dataInfo = new DataInfo();

	public void ShowBanner() => Debug.Log("Banner shown");
	public void HideBanner() => Debug.Log("Banner hidden");

	public bool IsInternetConnection() => NetworkInterface.GetIsNetworkAvailable();

	public void SendEvent(string eventName, string category, string label)
	{
		Debug.Log("Event sent: " + eventName + ", " + category + ", " + label);
	}
}
