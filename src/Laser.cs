/*
 * Each LateUpdate, unless the laser is blocked, a ray is cast from firePos along the object's up
 * axis. The beam bounces off mirrors and continues through portals recursively, and each leg is
 * drawn with one pooled LineRenderer. Renderers left over from a longer beam in the previous frame
 * go back to the pool. Trigger switches and exploding blocks the beam reaches are turned on, and a
 * toggle-mode switch is turned off once the beam ends elsewhere. Level reset, or contact with any
 * trigger not tagged ExplodingChunk or Hologram, removes every segment.
 */
using UnityEngine;
using System.Collections.Generic;

public class Laser : MonoBehaviour {
	public Transform firePos;
	public GameObject laserSegmentSpawn;
	
	private bool _blocked;
	/// <summary>
	/// Entry i is the renderer for segment i+1, so the list length is the number of segments
	/// currently drawn.
	/// </summary>
	private List<LineRenderer> _laserRenderers;
	private int _segmentCount;
	private GameObject _lastHitObj;
	/// <summary>
	/// Switch the beam turned on, kept so it can be turned off when the beam stops ending on a
	/// Trigger.
	/// </summary>
	private SwitchTrigger _lastHitSwitch;
	private const int maxSegments = 50;
	
	// Use this for initialization
	void Start () {
		EventManager.instance.addEventListener(GameEvent.LEVEL_RESET_EVENT, this.gameObject, "OnLevelReset");
		
		// Create new list for laser renderers
		_laserRenderers = new List<LineRenderer>();
	}
	
	private void OnLevelReset(GameEvent evt) {
		_blocked = false;
		_segmentCount = 0;
		_lastHitSwitch = null;
		_lastHitObj = null;
		
		// Clear laser
		clearLaser();
		
		// Reset laser renderers
		_laserRenderers = new List<LineRenderer>();
	}
	
	/// <summary>
	/// While blocked, LateUpdate skips shootLaser, so the beam stays hidden until OnTriggerExit
	/// clears the flag.
	/// </summary>
	void OnTriggerEnter(Collider hitObject) {
		if(hitObject.tag == "ExplodingChunk" || hitObject.tag == "Hologram") {
			return;
		}
		
		_blocked = true;
		
		// Clear laser
		clearLaser();
		
		// Reset laser renderers
		_laserRenderers = new List<LineRenderer>();
	}
	
	void OnTriggerStay(Collider hitObject) {
		if(hitObject.tag == "ExplodingChunk" || hitObject.tag == "Hologram") {
			return;
		}
		
		_blocked = true;
		
		// Clear laser
		clearLaser();
		
		// Reset laser renderers
		_laserRenderers = new List<LineRenderer>();
	}
	
	void OnTriggerExit(Collider hitObject) {
		if(hitObject.tag == "ExplodingChunk" || hitObject.tag == "Hologram") {
			return;
		}
		
		_blocked = false;
	}
	
	void LateUpdate () {
		if(!_blocked) {
			shootLaser();
		}
	}
	
	void shootLaser() {
		_segmentCount = 0;
		
		calculateLaserPath(firePos.position, transform.up);
		
		// Despawns renderers past this frame's count; for example, with 5 segments last frame and
		// 3 now, entries 3 and 4 are despawned and removed.
		clearLaser(_segmentCount);
		
		// Turn off switch if we are no longer firing on it
		if(_lastHitObj && _lastHitObj.tag != "Trigger" && _lastHitSwitch != null && _lastHitSwitch.on && _lastHitSwitch.useToggleMode) {
			_lastHitSwitch.SwitchOff();
			_lastHitSwitch = null;
		}
	}
	
	// Recursive laser path determination, shoots ray and reflects if necessary.
	// Mirrors or portals can lead the beam round in a cycle, so it stops after maxSegments.
	void calculateLaserPath(Vector3 startPos, Vector3 direction) {
		RaycastHit hit;
		// Each leg reaches at most 8 units; a miss ends the path without drawing that leg.
		if(_segmentCount < maxSegments && Physics.Raycast(startPos, direction, out hit, 8.0f)) {
			_lastHitObj = hit.collider.gameObject;
			_segmentCount++;
			// The drawn end is pushed 0.22 past the hit point along the beam so the line reaches
			// into the surface.
			float offset = 0.22f;
			Vector3 endPos = hit.point + direction * offset;
			
			drawLaser(startPos, endPos, _segmentCount);
			
			if(LevelControl.showDebugLinesEditor) {
				Debug.DrawLine(startPos, endPos, Color.red);
			}
			
			if(hit.collider.tag == "Mirror") {
				Vector3 reflect = Vector3.Reflect(direction, hit.normal);
				// A reflection that points straight back ends the path; otherwise the next leg
				// starts 0.22 back from the hit point, opposite the reflected direction.
				if(reflect != -direction) {
					endPos = hit.point + -reflect * offset;
					calculateLaserPath(endPos, reflect);
				}
			} else if(hit.collider.tag == "Trigger") {
				// A switch is switched on and recorded only if it was off, so holding the beam on
				// it does not repeat SwitchOn.
				SwitchTrigger sw = _lastHitObj.GetComponent<SwitchTrigger>();
				if(!sw.on) {
					sw.SwitchOn();
					_lastHitSwitch = sw;
				}
			} else if(hit.collider.tag == "Portal") {
				Portal p = _lastHitObj.GetComponent<Portal>();
				if(p.targetPortal) {
					// The beam re-enters the world at the target portal's portalPosition, heading
					// along that portal's up axis.
					calculateLaserPath(p.targetPortal.portalPosition.position, p.targetPortal.transform.up);
				}
			} else if(hit.collider.tag == "ExplodingBlock") {
				ExplodingBlock block = _lastHitObj.GetComponent<ExplodingBlock>();
				if(!block.on) {
					block.On();
				}
			}
		}
	}
	
	void drawLaser(Vector3 startPos, Vector3 endPos, int segmentCount) {
		LineRenderer laserRenderer;
		
		// segmentCount is 1-based and grows by one per leg, so appending a freshly spawned
		// renderer keeps it at index segmentCount-1.
		if(segmentCount > _laserRenderers.Count) {
			GameObject laserSegment = PoolManager.Pools["Spawns"].Spawn(laserSegmentSpawn.transform, Vector3.zero, Quaternion.identity).gameObject;
			laserRenderer = laserSegment.GetComponent<LineRenderer>();
			_laserRenderers.Add(laserRenderer);
		} else {
			laserRenderer = _laserRenderers[segmentCount-1];
		}
		
		laserRenderer.useWorldSpace = true;
		laserRenderer.SetVertexCount(2);
		laserRenderer.SetPosition(0, startPos);
		laserRenderer.SetPosition(1, endPos);
		
	}
	
	/// <summary>
	/// Renderers are emptied and despawned if still active, then removed from the list; the default
	/// of 0 clears the whole beam.
	/// </summary>
	void clearLaser(int startIndex = 0) {
		for(int i = startIndex; i < _laserRenderers.Count; i++) {
			_laserRenderers[i].SetVertexCount(0);
			
			if(_laserRenderers[i].gameObject.activeSelf) {
				PoolManager.Pools["Spawns"].Despawn(_laserRenderers[i].gameObject.transform);
			}
		}
		_laserRenderers.RemoveRange(startIndex, _laserRenderers.Count - startIndex);
	}
	
	/// <summary>
	/// Editor-only preview of the first 2 units of the firing direction, drawn when not playing.
	/// </summary>
	void OnDrawGizmos() {
		if(LevelControl.showDebugLinesEditor && !Application.isPlaying) {
			Gizmos.color = Color.red;
			Gizmos.DrawLine(firePos.position, firePos.position + transform.up * 2);
		}
	}
}
