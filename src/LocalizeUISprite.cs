using UnityEngine;

public class LocalizeUISprite : MonoBehaviour
{

	private UISprite _sprite;
	private string _origSpriteName = string.Empty;

	/// <summary>
	/// The base name is captured here, before Start can add a language suffix to spriteName.
	/// </summary>
	void Awake() {
		_sprite = GetComponent<UISprite>();
		if (_sprite != null) {
			_origSpriteName = _sprite.spriteName;
		}
	}

	// Use this for initialization
	void Start ()
	{
		if (_sprite != null)
		{
			string langString = Localization.instance.currentLanguage.ToLower();
			
			// Any language other than English needs a sprite named base + "_" + the lowercased
			// language, for example "title_french".
			if (langString != "english")
			{
				// can't make language specific sprites at the same time
				// since MakePixelPerfect will shift the scale of the sprite
				// according to its size and they are all different... :(
				
				_sprite.spriteName = _origSpriteName + "_" + langString;
			}
			else
			{
				_sprite.spriteName = _origSpriteName;
			}

			// MakePixelPerfect sizes the sprite to its pixels. On HD the scale is then halved, so
			// a 200x100 sprite shows at 100x50.
			_sprite.MakePixelPerfect();
			Vector3 adjustedScale = _sprite.gameObject.transform.localScale;
			
			if (NGUIManager.isHD)
			{
				adjustedScale.x *= 0.5f;
				adjustedScale.y *= 0.5f;
			}
			
			_sprite.gameObject.transform.localScale = adjustedScale;
			_sprite.MarkAsChanged();
		}
		
	}
	

}
