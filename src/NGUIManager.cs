/*
 * Chooses the SD or HD UI atlas at Awake. It matches DeviceManager's detected size against
 * NGUIDeviceSettings, loads the chosen atlas by name from Resources and sets it as the reference
 * atlas's replacement, so widgets using the reference draw from it. The static isHD records the
 * choice for other scripts such as LocalizeUISprite.
 */
using UnityEngine;

[System.Serializable]
public class NGUIDeviceSetting 
{
	public DeviceManager.DeviceSize size;
	public NGUIManager.ScreenDefinition definition;
}

public class NGUIManager : MonoBehaviour {
	
	public enum ScreenDefinition
	{
		SD,
		HD		
	}
	
	[HideInInspector]
	public static bool isHD = false;
	public UIAtlas referenceAtlas;
	public UIAtlas highDefinitionAtlas;
	public UIAtlas standardDefinitionAtlas;
	public NGUIDeviceSetting[] NGUIDeviceSettings;
	
	void Awake () 
	{
		// When either atlas is unset, nothing is replaced and isHD keeps its previous value.
		if (standardDefinitionAtlas != null && highDefinitionAtlas != null)
		{
			foreach (NGUIDeviceSetting setting in NGUIDeviceSettings)
			{
				// Needs DeviceManager.instance already set; the first setting with the matching
				// size wins.
				if (setting.size == DeviceManager.instance.currentDeviceSize)
				{
					if (setting.definition == ScreenDefinition.SD)
					{
						// The atlas is looked up by asset name, so a same-named copy must sit
						// under a Resources folder.
						UIAtlas resourceAtlas = (UIAtlas)Resources.Load (standardDefinitionAtlas.name, typeof (UIAtlas)); 
						referenceAtlas.replacement = resourceAtlas;
						isHD = false;
						Debug.Log("Using SD GUI");
					}
					else if (setting.definition == ScreenDefinition.HD)
					{
						UIAtlas resourceAtlas = (UIAtlas)Resources.Load (highDefinitionAtlas.name, typeof (UIAtlas)); 
						referenceAtlas.replacement = resourceAtlas;
						isHD = true;
						Debug.Log("Using HD GUI");
					}
					break;
				}
			}
		}
	}

}
