using UnityEngine;

public class EnableOnRun : MonoBehaviour 
{
    public bool isEnabled = true;
	// Use this for initialization
    public void Awake() 
    {
        gameObject.SetActive(isEnabled);
    }
}
