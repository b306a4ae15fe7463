/*
 * Sets an NGUI UIGrid's cell size and items per line, and optionally this object's local position,
 * from the NGUIGridSettings entry whose deviceSizes contain the device size. Awake applies it at
 * runtime, and viewSettings previews a chosen size in the editor outside play mode.
 */
using UnityEngine;

[System.Serializable]
public class NGUIGridSettings 
{
    public DeviceManager.DeviceSize[] deviceSizes;
    public int maxPerLine;
    public int cellWidth;
    public int cellHeight;
    public Vector3 position;
    public bool changePosition = true;
}

public class ScreenSizeNGUIGrid : MonoBehaviour 
{
    public UIGrid grid;
    public NGUIGridSettings[] nguiGridSettings;
	
	// Use this for initialization
    void Awake() 
    {
        // There is no DeviceManager null check here, so the instance must exist before this Awake
        // runs.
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

    void applySettings(NGUIGridSettings usedSettings) 
    {
        if(usedSettings != null)
        {
            if(grid != null) 
            {
                grid.cellWidth = usedSettings.cellWidth;
                grid.cellHeight = usedSettings.cellHeight;
                grid.maxPerLine = usedSettings.maxPerLine;

                // Reposition runs after all three values are set, so the children are laid out
                // using the new cells.
                grid.Reposition();

                if(usedSettings.changePosition)
                {
                    gameObject.transform.localPosition = usedSettings.position;
                }
            }
            else
            {
                Debug.LogWarning(gameObject.name + " : grid:UIGrid not defined!");
            }
        }
    }

    NGUIGridSettings getDeviceSizeSettings(DeviceManager.DeviceSize getDeviceSize)
    {
        NGUIGridSettings returnVal = null;

        // The last entry listing the size wins; with no match, null comes back and nothing
        // changes.
        foreach(NGUIGridSettings scs in nguiGridSettings) 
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
