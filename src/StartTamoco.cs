/*
 * On the first Awake in the process, passes the API id, secret and current Android activity to a
 * Java proximity service, then signals application creation to it.
 */
using UnityEngine;

public class StartTamoco : MonoBehaviour
{
	/// <summary>
	/// Static, so every instance shares it and initialisation runs once per process.
	/// </summary>
	static bool isInited;

	public string apiId = "YOUR_API_ID";
	public string apiSecret = "YOUR_API_SECRET";

	void Awake()
	{
		if(!isInited)
		{
			Init();
		}
	}
	
	private void Init()
	{
		// Set before the calls, so a failed attempt is not retried.
		isInited = true;
		
		try
		{
			using(var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				
				using(AndroidJavaClass proximityService = new AndroidJavaClass("co.tamo.proximity.ProximityServiceManager"))
				{
					// Credentials are set before onApplicationCreate is called.
					proximityService.CallStatic("setApiIdAndSecret", activity, apiId, apiSecret);
					proximityService.CallStatic("onApplicationCreate", activity);
				}
			}
		}
		catch(System.Exception e)
		{
			// Any exception from the calls is only logged.
			Debug.Log(e.Message);
		}
	}

}
