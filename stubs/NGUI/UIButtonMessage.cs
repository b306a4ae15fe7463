// Stand-in for the UI plug-in's UIButtonMessage (a tap sends a message to a target).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	// The object told of the tap; this object when unset.
	public GameObject target;
	public string functionName;

	// A tap (sent as the OnClick message).
	public void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, null, SendMessageOptions.DontRequireReceiver);
	}
}
