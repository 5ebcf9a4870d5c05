// Stand-in for the Heyzap ad plug-in, not the plug-in itself: no network; a fetched ad is available
// for its tag until it is shown, and showing it prints that it is shown.
using System;
using System.Collections.Generic;

public class HeyzapAds
{
	public const int FLAG_DISABLE_AUTOMATIC_FETCHING = 1;

	public static void start(string publisherId, int flags)
	{
	}
}

public class HZInterstitialAd
{
	public delegate void AdDisplayListener(string state, string tag);

	private static AdDisplayListener listener;
	private static HashSet<string> available = new HashSet<string>();

	public static void setDisplayListener(AdDisplayListener displayListener)
	{
		listener = displayListener;
	}

	public static void fetch(string tag)
	{
		available.Add(tag);
		if (listener != null)
			listener("available", tag);
	}

	public static bool isAvailable(string tag)
	{
		return available.Contains(tag);
	}

	public static void show(string tag)
	{
		if (available.Remove(tag))
			Console.WriteLine("ad shown: " + tag);
	}
}
