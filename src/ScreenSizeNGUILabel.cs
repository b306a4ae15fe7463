/*
 * Resizes an NGUI UILabel from the NGUILabelSettings entry whose deviceSizes include the device
 * size. fontSize becomes the label's x and y local scale, and the line width and maximum line
 * count are copied over. Awake applies it at runtime, and viewSettings previews a size in the
 * editor outside play mode.
 */
using UnityEngine;

[System.Serializable]
public class NGUILabelSettings 
{
    public DeviceManager.DeviceSize[] deviceSizes;
    public float fontSize;
    public int lineWidth;
    public int lineCount;
}

public class ScreenSizeNGUILabel : MonoBehaviour 
{
    public UILabel label;
    public NGUILabelSettings[] nguiLabelSettings;
	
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

    void applySettings(NGUILabelSettings usedSettings) 
    {
        if(usedSettings != null)
        {
            if(label != null) 
            {
                // The z scale is kept as it was, so only the on-screen text size changes.
                label.transform.localScale = new Vector3(usedSettings.fontSize, usedSettings.fontSize, label.transform.localScale.z);
                label.lineWidth = usedSettings.lineWidth;
                label.maxLineCount = usedSettings.lineCount;

                // MarkAsChanged flags the label so NGUI updates it with the new line limits.
                label.MarkAsChanged();
            }
            else
            {
                Debug.LogWarning(gameObject.name + " : label:UILabel not defined!");
            }
        }
    }

    NGUILabelSettings getDeviceSizeSettings(DeviceManager.DeviceSize getDeviceSize)
    {
        NGUILabelSettings returnVal = null;

        // The last matching entry wins; with no match, null is returned and the label is left
        // untouched.
        foreach(NGUILabelSettings scs in nguiLabelSettings) 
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
