/*
 * A persistent singleton that, when autoDetectLanguage is on, hands the system language name to
 * Localization during Awake. LanguageFont pairs a language name with SD and HD fonts set in the
 * inspector.
 */
using UnityEngine;

[System.Serializable]
public class LanguageFont {
    public string language; 
    public UIFont sdFont;
    public UIFont hdFont;
}

public class LocalizationManager : MonoBehaviour {

	[HideInInspector]
	public static bool createdInstance = false;
	public static LocalizationManager instance = null;
    public LanguageFont[] languageFonts;
    public bool autoDetectLanguage = true;

	void Awake () 
	{
		if (!createdInstance)
		{
			DontDestroyOnLoad(this);
			instance = this;
			createdInstance = true;
			Setup();
		}
		else  
		{
			Destroy(this.gameObject);
		}
	}
	
	void Setup () 
	{
        if (autoDetectLanguage)
        {
		    Debug.Log ("Detected local language : " +  Application.systemLanguage);
            // The enum name is passed as is, so it must match a language name that Localization
            // knows.
            SetLanguage(Application.systemLanguage.ToString());
        }
	}

	public void SetLanguage(string lang) 
	{
		Localization.instance.currentLanguage = lang;		
	}
}
