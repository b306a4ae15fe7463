/*
 * After time seconds from Awake, sets the object active or inactive per isEnabled; resetCountDown
 * starts another countdown.
 */
using UnityEngine;
using System.Collections;


public class TimedEnabled : MonoBehaviour {
	public float time;
	public bool isEnabled = true;
	
	void Awake() {
		resetCountDown();
	}
	
	public void resetCountDown() {
		StartCoroutine(CountDown());
	}
	
	IEnumerator CountDown() {
		yield return new WaitForSeconds(time);
		gameObject.SetActive(isEnabled);
	}
}
