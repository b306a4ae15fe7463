// Stand-in for the UI plug-in's UIGrid (lays its active children out in cells).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// Cells in a line before the next line starts; 0 = one line.
	public int maxPerLine = 0;

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> items = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) items.Add(t);
		}
		// Placed in name order.
		items.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		int index = 0, line = 0;
		foreach (Transform t in items)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(index * cellWidth, -line * cellHeight, z)
				: new Vector3(line * cellWidth, -index * cellHeight, z);
			if (++index >= maxPerLine && maxPerLine > 0) { index = 0; line++; }
		}
	}
}
