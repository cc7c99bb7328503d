// Stand-in for the ad service (ConsoliAds, ConsoliGSSUtills, ADTYPE): it shows no ads, it prints what it would show.
// The rewarded video is taken as watched to its end.
using System;
using UnityEngine;

public enum ADTYPE { BANNER, MAIN_MENU_INTER }

public class ConsoliAds
{
	public static ConsoliAds Instance = new ConsoliAds();
	public static event Action onRewardedVideoAdShownEvent;
	public string rateUsLink = "market://details?id=game";
	public string moreAppsLink = "market://search?q=pub:developer";

	public string RateUsURL() => rateUsLink;
	public string MoreFunURL() => moreAppsLink;

	internal static void RewardedVideoShown() => onRewardedVideoAdShownEvent?.Invoke();
}

public static class ConsoliGSSUtills
{
	const string adsRemovedPref = "ConsoliAdsRemoved";
	public static string feedbackEmail = "feedback@localhost";

	public static void showAd(ADTYPE type) => Show(type.ToString());
	public static void showAd(int placement) => Show("placement " + placement);
	public static void showExitAd() => Show("exit");
	public static void hideBanner() => Debug.Log("Ad: banner hidden");

	public static void showRewardedVideo()
	{
		Debug.Log("Ad: rewarded video played");
		ConsoliAds.RewardedVideoShown();
	}

	public static void removeAds() => PlayerPrefs.SetInt(adsRemovedPref, 1);
	public static bool areAdsRemoved() => PlayerPrefs.GetInt(adsRemovedPref, 0) == 1;
	public static void sendFeedbackEmail() => Application.OpenURL("mailto:" + feedbackEmail);

	static void Show(string ad)
	{
		if (!areAdsRemoved()) Debug.Log("Ad: " + ad);
	}
}
