/*
 * Serializable record pairing one device platform with its link string.
 */
using UnityEngine;

[System.Serializable]
public class DeviceMoreGamesLink {
	public DeviceManager.DevicePlatform platform;
	public string link;
}
