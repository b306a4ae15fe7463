/*
 * Adjusts an NGUI UIPanel's clip range using the NGUIPanelClippingSettings entry whose deviceSizes
 * include the device size. Awake applies it at runtime, and viewSettings previews a chosen size in
 * the editor only when not playing. Center and size are applied independently through their own
 * flags.
 */
using UnityEngine;

[System.Serializable]
public class NGUIPanelClippingSettings 
{
    public DeviceManager.DeviceSize[] deviceSizes;
    public Vector2 center;
    public Vector2 size;
    public bool changeCenter = true;
    public bool changeSize = true;
}

public class ScreenSizeNGUIPanelClipping : MonoBehaviour 
{
    public UIPanel panel;
    public NGUIPanelClippingSettings[] nguiPanelClippingSettings;
	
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

    void applySettings(NGUIPanelClippingSettings usedSettings) 
    {
        if(usedSettings != null)
        {
            if(panel != null) 
            {
                // The clip range is copied, edited and assigned back whole, so a part whose flag
                // is off keeps its current value.
                Vector4 setClipPanel = panel.clipRange;

                if(usedSettings.changeCenter) 
                {
                    // x and y hold the clip center, and z and w hold its width and height. For
                    // example, center (0, 50) and size (400, 300) give (0, 50, 400, 300).
                    setClipPanel.x = usedSettings.center.x;
                    setClipPanel.y = usedSettings.center.y;
                }

                if(usedSettings.changeSize) 
                {
                    setClipPanel.z = usedSettings.size.x;
                    setClipPanel.w = usedSettings.size.y;
                }

                panel.clipRange = setClipPanel;
            }
            else
            {
                Debug.LogWarning(gameObject.name + " : panel:UIPanel not defined!");
            }
        }
    }

    NGUIPanelClippingSettings getDeviceSizeSettings(DeviceManager.DeviceSize getDeviceSize)
    {
        NGUIPanelClippingSettings returnVal = null;

        // The last matching entry wins; with no match, null is returned and the panel is left
        // alone.
        foreach(NGUIPanelClippingSettings scs in nguiPanelClippingSettings) 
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
