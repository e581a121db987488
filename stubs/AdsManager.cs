// Stand-in for the game's ad service, which is not rebuilt here: it only says that an ad was shown.
using UnityEngine;

public static class AdsManager
{
	public static void ShowAd()
	{
		Debug.Log("AdsManager: ad shown");
	}
}
