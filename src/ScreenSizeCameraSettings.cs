/*
 * Applies camera settings by device size. Each CameraOrientationSettings entry lists the sizes it
 * serves and holds a landscape and a portrait CameraSettings. Awake records the orientation and
 * applies the entry for DeviceManager's current size, LateUpdate reapplies it when width versus
 * height flips, and viewSettings previews a size in the editor. Each camera value is written only
 * when its change flag is set, so unflagged values stay untouched.
 */
using UnityEngine;

[System.Serializable]
public class CameraSettings 
{
    public bool changePerspectiveFOV;
    public float perspectiveFOV;

    public bool changeOrthographicSize;
    public float orthographicSize;

    public bool changeViewPortRec;
    public Rect viewPortRec = new Rect(0, 0, 0, 0);
}

[System.Serializable]
public class CameraOrientationSettings 
{
    public DeviceManager.DeviceSize[] deviceSizes;
    public CameraSettings landscapeSettings;
    public CameraSettings portraitSettings;
}

public class ScreenSizeCameraSettings : MonoBehaviour 
{
    public Camera adjustCamera;
    public CameraOrientationSettings[] cameraSettings;
	
    private bool _isLandscape;
    public bool updateOnOrientationChange = true;

	// Use this for initialization
    void Awake() 
    {
        // A square screen counts as portrait, because width must strictly exceed height.
        _isLandscape = (Screen.width > Screen.height) ? true : false;

        if(Application.isPlaying && DeviceManager.instance) 
        {
            // Defaults to the current device size
            applySettings(getDeviceSizeSettings(DeviceManager.instance.currentDeviceSize));
        }
	}

    public void viewSettings(DeviceManager.DeviceSize deviceSize) 
    {
        // This runs only in the editor outside play mode, so a preview never overrides the runtime
        // settings.
        if(!Application.isPlaying && Application.isEditor) 
        {
            _isLandscape = (Screen.width > Screen.height) ? true : false;
            applySettings(getDeviceSizeSettings(deviceSize));
        }
    }

    void LateUpdate() 
    {
        if(updateOnOrientationChange && DeviceManager.instance) 
        {
            bool lsTest = (Screen.width > Screen.height) ? true : false;

            // Comparing with the stored flag reapplies the settings once per orientation change
            // rather than every frame.
            if(lsTest != _isLandscape) 
            {
                _isLandscape = lsTest;
                // Defaults to the current device size if coming from null
                applySettings(getDeviceSizeSettings(DeviceManager.instance.currentDeviceSize));
            }
        }
    }

    void applySettings(CameraOrientationSettings orientationSettings) 
    {
        if(orientationSettings != null)
        {
            if(adjustCamera != null) 
            {
                // The orientation flag must be current before this call, which is why every caller
                // sets it first.
                CameraSettings settings = (_isLandscape) ? orientationSettings.landscapeSettings : orientationSettings.portraitSettings;
                
                if(settings.changePerspectiveFOV)
                    adjustCamera.fov = settings.perspectiveFOV;

                if(settings.changeOrthographicSize)
                    adjustCamera.orthographicSize = settings.orthographicSize;

                if(settings.changeViewPortRec)
                    adjustCamera.rect = settings.viewPortRec;
            }
            else
            {
                Debug.LogWarning(gameObject.name + " : adjustCamera:Camera not defined!");
            }
        }
    }

    CameraOrientationSettings getDeviceSizeSettings(DeviceManager.DeviceSize getDeviceSize)
    {
        CameraOrientationSettings returnVal = null;

        // Later matching entries overwrite earlier ones, so a size listed in several entries takes
        // the last one. No match returns null, and applySettings then does nothing.
        foreach(CameraOrientationSettings scs in cameraSettings) 
        {
            foreach(DeviceManager.DeviceSize testDevice in scs.deviceSizes)
            {
                if(testDevice == getDeviceSize) 
                {
                    returnVal = scs;
                }
            }
        }

        return returnVal;
    }
}
