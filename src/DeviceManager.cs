using UnityEngine;

/// <summary>
/// One quality preset, matched on both platform and size. The first matching entry in
/// deviceSettings wins.
/// </summary>
[System.Serializable]
public class DeviceSetting 
{
	public DeviceManager.DevicePlatform platform;
	public DeviceManager.DeviceSize size;
	[Range(0, 5)]
	public int qualityLevel = 3;
	public bool qualityApplyExpensiveChanges = false;
}

public class DeviceManager : MonoBehaviour {

	[SerializeField]
	public enum DevicePlatform
	{
		Mobile_iOS,
		Mobile_Android,
		Mobile_Blackberry,
		Mobile_Windows,
		
		Web,
		Web_Flash,
		Web_GoogleNative,
		
		Standalone_Win,
		Standalone_WinStore,
		
		Standalone_MAC,
		Standalone_MAC_Dashboard,
		Standalone_Linux,
		
		Console_XBOX,
		Console_PS3,
		Console_Wii,
		Console_Ouya
	}

	[SerializeField]
	public enum DeviceSize
	{
		CustomSize, // helps with editor sizes which aren't standard, doesn't apply to any particular device
		PhoneSD,
		PhoneHD,
		PhoneTall,
		TabletSD,
		TabletHD
	}
	
	public DeviceSetting[] deviceSettings;

	public bool autoSetQuality = true;
	public int targetFrameRate = 60;
	public bool editorUpdate = true;
	
	[HideInInspector]
	public DevicePlatform currentDevicePlatform;
	[HideInInspector]
	public DeviceSize currentDeviceSize;
	[HideInInspector]
	public DeviceSetting currentDeviceSettings;
	
	[HideInInspector]
	public static bool createdInstance = false;
	public static DeviceManager instance = null;

	private Vector2 _lastRecScreenSize;	

	void Awake () 
	{
		if (!createdInstance)
		{
			DontDestroyOnLoad(this);
			instance = this;
			createdInstance = true;
			Setup();
		}
		else  
		{
			Destroy(this.gameObject);
		}
	}

	void Setup () 
	{
		detectDevice();
	}
	
	private void detectDevice()
	{
		Application.targetFrameRate = targetFrameRate;

		// Only WP8 overrides Android, so every other runtime, the editor included, is sized as a
		// mobile device and never as Mobile_iOS.
		currentDevicePlatform = DevicePlatform.Mobile_Android;
		
		// Check if the current device is a mobile device      	
		if ( Application.platform == RuntimePlatform.WP8Player )
		{
			currentDevicePlatform = DevicePlatform.Mobile_Windows;
		}

		// detect device size
		
		float aspectRatioFloat = 0;

		if (currentDevicePlatform == DevicePlatform.Mobile_iOS || currentDevicePlatform == DevicePlatform.Mobile_Android)
		{
			// apple iOS device screen sizes and aspect ratios
			// ipad = 768x1024, 1536x2048 - aspect ratio 1.33 (middle group)
			// iphone = 320x480, 640x960 - aspect ratio 1.5 (bottom group)
			// iphone 5 = 640x1136 - aspect ratio 1.7 (top group)
			
			float aspectRatio = (Screen.height > Screen.width)? ((float)Screen.height / (float)Screen.width)
				:((float)Screen.width / (float)Screen.height);

			// Rounding to one decimal lets exact float comparisons work. 1024/768 = 1.333 gives
			// 1.3, and 1136/640 = 1.775 gives 1.8. The ratio is long side over short, so
			// orientation does not matter.
			aspectRatioFloat = float.Parse(System.Math.Round( double.Parse( aspectRatio.ToString() ), 1).ToString());
			
			// If no branch matches, because of another ratio or a wider screen, currentDeviceSize
			// keeps its previous value (CustomSize before the first detection).
			if (aspectRatioFloat == 1.3f)
			{
				// Tablets are SD or HD
				if (Screen.width <= 1024)
				{
					currentDeviceSize = DeviceSize.TabletSD;
				}
				else if (Screen.width <= 2048)
				{
					currentDeviceSize = DeviceSize.TabletHD;
				}
			}
			
			if (aspectRatioFloat == 1.5f)
			{
				// Phones are SD or HD
				if (Screen.width <= 480)
				{
					currentDeviceSize = DeviceSize.PhoneSD;
				}
				else if (Screen.width <= 960)
				{
					currentDeviceSize = DeviceSize.PhoneHD;
				}
			}

			if (aspectRatioFloat == 1.7f || aspectRatioFloat == 1.8f) // iphone4" and iphone5" will give slightly different values due to status bar
			{
				// New Phones are 4" or Tall and widescreen
				// put as mobile tall for now
				if (Screen.width <= 1136 || Application.isEditor)
				{
					// In the editor any tall ratio counts as PhoneTall, whatever the width.
					currentDeviceSize = DeviceSize.PhoneTall;
				}
				
			}
		}
		else
		{
			currentDeviceSize = DeviceSize.CustomSize;
		}
		
		// Stored so that Update can tell when the editor window has been resized.
		_lastRecScreenSize = new Vector2(Screen.width, Screen.height);
		
		// Logging
		
		Debug.Log("Detected Device Platform : " + currentDevicePlatform);
		Debug.Log("Detected Device Size : " + currentDeviceSize + " : " + Screen.width + "x" + Screen.height + " : aspectRatio - " + aspectRatioFloat);
		
		// Look for device setting
		
		foreach (var setting in deviceSettings)
		{
			// deviceSettings must not be null. If nothing matches, currentDeviceSettings keeps its
			// old value and quality is left unchanged.
			if (setting.platform == currentDevicePlatform && setting.size == currentDeviceSize)
			{
				currentDeviceSettings = setting;
				
				// Apply device setting
				if (autoSetQuality && QualitySettings.GetQualityLevel() != currentDeviceSettings.qualityLevel)
				{
					// qualityLevel indexes the project's quality levels. The second argument
					// chooses whether expensive changes such as anti-aliasing are applied now.
					QualitySettings.SetQualityLevel(currentDeviceSettings.qualityLevel, currentDeviceSettings.qualityApplyExpensiveChanges);
					Debug.Log("Auto detected quality setting: " + QualitySettings.GetQualityLevel());
				}
				else
				{
					Debug.Log("Current quality setting: " + QualitySettings.GetQualityLevel());
				}	
				
				break;
			}
		}
	}
	
	void Update()
	{
		// Editor only. Detection runs again whenever the Game view size changes.
		if (editorUpdate && Application.isEditor)
		{
			if ((Screen.width != _lastRecScreenSize.x) || (Screen.height != _lastRecScreenSize.y))
			{
			    detectDevice();	
			}
		}
	}

}
