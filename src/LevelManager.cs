/*
 * A single LevelManager is kept across scene loads. The first Awake makes its object persistent
 * and sets the static instance, and any later copy destroys its own GameObject.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
	[HideInInspector]
	public static bool createdInstance;
	public static LevelManager instance = null;
	
	public LevelProgress[] levels;
	public int lockedLiveLevels = 75;
	
	public virtual void Awake() {
		if(!LevelManager.createdInstance) {
			DontDestroyOnLoad(this);
			LevelManager.instance = this;
			LevelManager.createdInstance = true;
			
			Setup();
		} else {
			Destroy(this.gameObject);
		}
	}
	
	private void Setup() {
	}
}
