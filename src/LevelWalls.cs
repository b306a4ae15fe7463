/*
 * At most one wall highlight at a time is faded in, chosen from the orientation the level will
 * have after the current tilt. On TILT_START the current highlight fades out at once, and the new
 * one fades in so that it finishes just after the turn. A reset hides all six highlights and shows
 * leftFrontHighlight. Fades are iTween value tweens on this object whose update callbacks set the
 * alpha of the renderer held in _fadeInHighlight or _fadeOutHighlight.
 */
using UnityEngine;

public class LevelWalls : MonoBehaviour {
	public GameObject colliders;
	public GameObject highlights;
	public MeshRenderer topHighlight, bottomHighlight, leftFrontHighlight, leftBackHighlight, rightFrontHighlight, rightBackHighlight;
	/// <summary>
	/// Only one fading-in and one fading-out renderer are tracked, so starting a new fade changes
	/// which renderer a running tween's callbacks affect.
	/// </summary>
	private MeshRenderer _fadeInHighlight;
	private MeshRenderer _fadeOutHighlight;
	public float highlightFadeTime = 0.35f;
	public float highlightAlpha = 0.2f;
	
	// Use this for initialization
	void Awake () {
		colliders.SetActive(true);
		highlights.SetActive(true);
	}
	
	// Use this for initialization
	void Start () {
		EventManager.instance.addEventListener(GameEvent.TILT_START_EVENT, this.gameObject, "OnTiltStart");
		EventManager.instance.addEventListener(GameEvent.LEVEL_RESET_EVENT, this.gameObject, "OnLevelReset");
		
		reset();
	}
	
	private void OnTiltStart(GameEvent evt) {
		showHighlight();
	}
	
	private void OnLevelReset(GameEvent evt) {
		reset();
	}
	
	private void reset() {
		// Stopping tweens first keeps pending fade callbacks from overwriting the alpha that this
		// reset sets.
		iTween.Stop(this.gameObject);
		
		hideAllHighlights();
		
		// A time of 0 is not negative, so the fade runs in zero seconds.
		FadeIn(leftFrontHighlight, 0, 0);
	}
	
	// leftFrontHighlight fades in by default, others fade in on rotation
	private void showHighlight() {
		MeshRenderer highlight = getLeftFrontHighlight();
		if(highlight != _fadeInHighlight) {
			if(_fadeInHighlight) {
				FadeOut(_fadeInHighlight, -1, 0);
			}
			// For example, with rotateAnimateTime 0.5 and a fade time of 0.35, the fade starts at
			// 0.325 seconds and ends at 0.675.
			FadeIn(highlight, highlightFadeTime, GameController.controller.rotateAnimateTime - highlightFadeTime * 0.5f);
		}
	}
	
	private MeshRenderer getLeftFrontHighlight() {
		MeshRenderer highlight = leftFrontHighlight;
		// World left expressed in the helper's local frame is one of six axes after 90-degree
		// steps. Unity's Vector3 == compares approximately, so small rotation error still matches.
		// With no rotation the result is left, which gives leftFrontHighlight.
		Vector3 frontRelativeDirection = LevelControl.instance.nextRotationObj.transform.InverseTransformDirection(Vector3.left);
		frontRelativeDirection = frontRelativeDirection == Vector3.zero ? Vector3.forward : frontRelativeDirection;
		
		if(frontRelativeDirection == Vector3.back) {
			highlight = rightFrontHighlight;
		} else if(frontRelativeDirection == Vector3.forward) {
			highlight = leftBackHighlight;
		} else if(frontRelativeDirection == Vector3.left) {
			highlight = leftFrontHighlight;
		} else if(frontRelativeDirection == Vector3.right) {
			highlight = rightBackHighlight;
		} else if(frontRelativeDirection == Vector3.up) {
			highlight = topHighlight;
		} else if(frontRelativeDirection == Vector3.down) {
			highlight = bottomHighlight;
		}
		
		return highlight;
	}
	
	private void FadeIn(MeshRenderer highlight, float time = -1, float delay = 0) {
		highlight.gameObject.SetActive(true);
		_fadeInHighlight = highlight;
		
		// A negative time selects highlightFadeTime.
		time = time < 0 ? highlightFadeTime : time;
		
		// Starting from the renderer's current alpha means a highlight caught mid-fade continues
		// without a jump.
		iTween.ValueTo(this.gameObject, iTween.Hash(	"from", highlight.material.color.a,
														"to", highlightAlpha,
														"time", time,
														"delay", delay,
														"easetype", iTween.EaseType.easeInOutQuad,
														"onupdate", "OnFadeInUpdateAlpha"));
	}
	
	void OnFadeInUpdateAlpha(float alpha) {
		setHighlightAlpha(_fadeInHighlight, alpha);
	}
	
	private void FadeOut(MeshRenderer highlight, float time = -1, float delay = 0) {
		_fadeOutHighlight = highlight;
		
		time = time < 0 ? highlightFadeTime : time;
		
		iTween.ValueTo(this.gameObject, iTween.Hash(	"from", highlight.material.color.a,
														"to", 0,
														"time", time,
														"delay", delay,
														"easetype", iTween.EaseType.easeInOutQuad,
														"onupdate", "OnFadeOutUpdateAlpha",
														"oncomplete", "OnFadeOutDone"));
	}
	
	void OnFadeOutUpdateAlpha(float alpha) {
		setHighlightAlpha(_fadeOutHighlight, alpha);
	}
	/// <summary>
	/// The faded-out renderer is deactivated only when its tween completes.
	/// </summary>
	void OnFadeOutDone() {
		_fadeOutHighlight.gameObject.SetActive(false);
	}
	
	private void setHighlightAlpha(MeshRenderer highlight, float alpha) {
		// Unity's renderer.material gives this renderer its own material instance, so changing it
		// does not alter other objects that share the material.
		Color temp = highlight.material.color;
		temp.a = alpha;
		highlight.material.color = temp;
	}
		
	/// <summary>
	/// Each highlight is set fully transparent before being deactivated, so a later FadeIn starts
	/// from alpha 0.
	/// </summary>
	private void hideAllHighlights() {
		setHighlightAlpha(topHighlight, 0);
		topHighlight.gameObject.SetActive(false);
		setHighlightAlpha(bottomHighlight, 0);
		bottomHighlight.gameObject.SetActive(false);
		setHighlightAlpha(leftFrontHighlight, 0);
		leftFrontHighlight.gameObject.SetActive(false);
		setHighlightAlpha(leftBackHighlight, 0);
		leftBackHighlight.gameObject.SetActive(false);
		setHighlightAlpha(rightFrontHighlight, 0);
		rightFrontHighlight.gameObject.SetActive(false);
		setHighlightAlpha(rightBackHighlight, 0);
		rightBackHighlight.gameObject.SetActive(false);
	}
	
}
