/*
 * Moves, rotates and scales this object from the TransformSettings entry whose deviceSizes include
 * the device size. This happens at Awake in play mode, or through viewSettings when previewing in
 * the editor. Position, rotation and scale are each written only when their change flag is set.
 */
using UnityEngine;

[System.Serializable]
public class TransformSettings 
{
    public DeviceManager.DeviceSize[] deviceSizes;
    public bool changePosition = false;
    public bool useLocalPosition;
    public bool changeRotation = false;
    public bool changeScale = false;
    /// <summary>
    /// Scale starts at zero, so turning on changeScale without setting a value shrinks the object
    /// to nothing.
    /// </summary>
    public Vector3 position = Vector3.zero;
    public Vector3 rotation = Vector3.zero;
    public Vector3 scale = Vector3.zero;
}

public class ScreenSizeTransformSettings : MonoBehaviour 
{
    public TransformSettings[] transformSettings;
	
	// Use this for initialization
    void Awake() 
    {
        if(Application.isPlaying) 
        {
            // Defaults to the current device size
            applySettings(getDeviceSizeSettings(DeviceManager.instance.currentDeviceSize));
        }
	}

    public void viewSettings(DeviceManager.DeviceSize deviceSize) 
    {
        if(!Application.isPlaying && Application.isEditor) 
        {
            applySettings(getDeviceSizeSettings(deviceSize));
        }
    }

    void applySettings(TransformSettings usedSettings) 
    {
        if(usedSettings != null) 
        {
            if(usedSettings.changePosition) 
            {
                // useLocalPosition chooses between parent space and world space for the same
                // stored vector.
                if(usedSettings.useLocalPosition)
                {
                    transform.localPosition = usedSettings.position;
                }
                else
                {
                    transform.position = usedSettings.position;
                }
            }

            if(usedSettings.changeRotation) 
            {
                // Rotation is stored as Euler degrees and is always applied locally, unlike
                // position.
                transform.localRotation = Quaternion.Euler(usedSettings.rotation);
            }

            if(usedSettings.changeScale) 
            {
                transform.localScale = usedSettings.scale;
            }
        }
    }

    TransformSettings getDeviceSizeSettings(DeviceManager.DeviceSize getDeviceSize)
    {
        TransformSettings returnVal = null;

        // The last entry listing the size wins; with no match, null is returned and the transform
        // stays as it is.
        foreach(TransformSettings scs in transformSettings) 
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
