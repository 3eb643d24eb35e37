// A stand-in for the ad SDK's start: it has nothing to load, so a listener hears true when added.
using System;
using System.Collections.Generic;

public static class GBNHZinit
{
	static List<Action<bool>> listeners = new List<Action<bool>>();

	public static void AddOnLoadListener(Action<bool> listener)
	{
		listeners.Add(listener);
		listener(true);
	}

	public static void RemoveOnLoadListener(Action<bool> listener)
	{
		listeners.Remove(listener);
	}
}
