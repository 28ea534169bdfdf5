// Stand-in for the ad service, on the ads_obj object: it shows no ad, it prints the one asked for.
using UnityEngine;

public class UnityAdsHelper : MonoBehaviour
{
	public static void ShowAd() => print("ShowAd");
	void ShowInterstitial() => print("ShowInterstitial");
	void ShowBanner() => print("ShowBanner");
}
