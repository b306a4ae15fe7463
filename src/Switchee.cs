/*
 * Base switch target holding an on flag that subclasses extend.
 */
using UnityEngine;

public class Switchee : MonoBehaviour
{
	[HideInInspector]
	public bool on = false;

	public virtual void On()
	{
		on = true;
	}

	public virtual void Off()
	{
		on = false;
	}
}
