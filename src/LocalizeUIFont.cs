/*
 * On start, gives the attached UILabel the HD or SD font listed for the current language, matched
 * without case, unless that language is English.
 */
using UnityEngine;

public class LocalizeUIFont : MonoBehaviour
{
	private void Start()
	{
		UILabel label = GetComponent<UILabel>();
		
		if(label != null)
		{
			string lang = Localization.instance.currentLanguage.ToLower();
			if(lang != "english")
			{
				foreach(LanguageFont langFont in LocalizationManager.instance.languageFonts)
				{
					if(langFont.hdFont && langFont.sdFont && langFont.language.ToLower() == lang)
					{
						label.font = NGUIManager.isHD? langFont.hdFont: langFont.sdFont;
						label.MarkAsChanged();
					}
				}
			}
		}
	}
}
