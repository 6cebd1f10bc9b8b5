// Stand-in for the ad services: each call logs the ad that it would show, and shows none.
using UnityEngine;

public static class AdsTest {
	public static void _ShowAdmobIntertitial () => Debug.Log ("ad: AdMob interstitial");
	public static void ShowUnityAdWhenReady () => Debug.Log ("ad: Unity ad when ready");
	public static void ShowUnityRewardedvideo () => Debug.Log ("ad: Unity rewarded video");
}
