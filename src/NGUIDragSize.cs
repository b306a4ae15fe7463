/*
 * Sizes the required box collider to cover a UIGrid's items, so the whole grid area can take
 * drags.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class NGUIDragSize:MonoBehaviour{

	public UIGrid grid;
	public int totalItems;
	public Vector2 hitPadding = Vector2.zero;

	void Start() {
		UpdateSize();
	}

	public void UpdateSize () {
		var size = Vector2.zero;

		// maxPerLine is a float, so totalItems divides without truncation: 10 items at 4 per line
		// gives 2.5 lines.
		float maxPerLine = grid.maxPerLine;
		//Horizontal
		size.x = grid.arrangement == UIGrid.Arrangement.Horizontal ? grid.cellWidth * maxPerLine : grid.cellWidth * (totalItems / maxPerLine);
		//Vertical
		size.y = grid.arrangement == UIGrid.Arrangement.Vertical   ? grid.cellHeight * maxPerLine: grid.cellHeight * (totalItems / maxPerLine);

		//Add any padding to the hit area
		size.x += hitPadding.x;
		size.y += hitPadding.y;

		var boxCollider = collider as BoxCollider;
		boxCollider.size = new Vector3(size.x,size.y,boxCollider.size.z);
		// The center uses the unpadded size, so padding spreads evenly on both sides; the negative
		// y places the box below the origin.
		boxCollider.center = new Vector3((size.x-hitPadding.x)*0.5f, (size.y-hitPadding.y)*-0.5f,boxCollider.center.z);
	}
}
