// A stand-in for the analytics service: it logs each event.
using UnityEngine;

public class LANRIDORFlurry
{
	static LANRIDORFlurry instance;
	public static LANRIDORFlurry Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LANRIDORFlurry();
			}
			return instance;
		}
	}

	public void pSetEventKeyVal(string key, string value)
	{
		Debug.Log("Analytics event: " + key + "= " + value);
	}
}
