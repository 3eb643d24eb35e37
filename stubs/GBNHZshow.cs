// A stand-in for the ad SDK's display: it shows no ad and logs the placement.
using UnityEngine;

public class GBNHZshow
{
	static GBNHZshow instance;
	public static GBNHZshow Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GBNHZshow();
			}
			return instance;
		}
	}

	public void Show(string placement)
	{
		Debug.Log("Ad placement: " + placement);
	}
}
