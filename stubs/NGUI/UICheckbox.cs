// Stand-in for the UI plug-in's UICheckbox (a tap toggles it and tells the receiver).
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	// Setting this from code does not notify the receiver.
	public bool isChecked = true;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	// A tap (sent as the OnClick message).
	public void OnClick()
	{
		if (!enabled) return;
		isChecked = !isChecked;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, null, SendMessageOptions.DontRequireReceiver);
	}
}
