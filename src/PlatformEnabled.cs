using UnityEngine;

// this class toggles whether or not a game object is enabled depending on the device platform
// this is helpful if you are using NGUI with android and iphone dimensions
public class PlatformEnabled : MonoBehaviour {
	public DeviceManager.DevicePlatform[] enabledPlatforms;

	void Awake() {
		// make sure we have a DeviceManager
		if( DeviceManager.instance ) {
			var platformMatch = false;

			// An empty enabledPlatforms array disables the object.
			foreach( var platform in enabledPlatforms ) {
				if( DeviceManager.instance.currentDevicePlatform == platform ) {
					platformMatch = true;
					break;
				}
			}

			// enable or disable ourself
			gameObject.SetActive( platformMatch );
		}
	}
}
