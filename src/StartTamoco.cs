using UnityEngine;

public class StartTamoco : MonoBehaviour
{
	/// <summary>
	/// Static, so only the first Awake across all instances calls Init.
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
		// Set before the Java calls, so a failed start is never retried this session.
		isInited = true;
		
		try
		{
			using(var cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				AndroidJavaObject activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				
				using(AndroidJavaClass class_MyClass = new AndroidJavaClass("co.tamo.proximity.ProximityServiceManager"))
				{
					class_MyClass.CallStatic("setApiIdAndSecret", activity, apiId, apiSecret);
					class_MyClass.CallStatic("onApplicationCreate", activity);
				}
			}
		}
		catch(System.Exception e)
		{
			Debug.Log(e.Message);
		}
	}

}
