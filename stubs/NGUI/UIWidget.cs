// Stand-in for the UI plug-in's widget base class (headless: widgets draw nothing, they only keep their state).
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	// Asks for the widget to be rebuilt; there is no geometry to rebuild here.
	public virtual void MarkAsChanged()
	{
	}
}
