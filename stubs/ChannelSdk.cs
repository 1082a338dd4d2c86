// Stand-in for the channel's native ad and exit SDK: it shows no ad, logs each request and answers at once that
// the ad was shown to its end. The exit prompt is only logged.
using System;
using UnityEngine;

public static class ChannelSdk
{
	public static void ShowAd(int adType, int buttonType, Action shownToEnd)
	{
		Debug.Log("ChannelSdk: ad " + adType + ", button " + buttonType + " shown to its end");
		shownToEnd();
	}

	public static void ShowExitPrompt()
	{
		Debug.Log("ChannelSdk: exit prompt");
	}
}
