// Stand-in for the TalkingData analytics SDK: it logs the session's start and end; the device id is this
// machine's name.
using System;
using UnityEngine;

public static class TalkingDataGA
{
	public static void OnStart(string appId, string channelId)
	{
		Debug.Log("TalkingData: session start (" + appId + ", " + channelId + ")");
	}

	public static string GetDeviceId() => Environment.MachineName;

	public static void OnEnd()
	{
		Debug.Log("TalkingData: session end");
	}
}

public class TDGAAccount
{
	public static TDGAAccount SetAccount(string accountId) => new TDGAAccount();
}
