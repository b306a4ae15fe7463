// Stand-in for the UI plug-in's UISprite (an atlas sprite widget; headless, the art is blank).

public class UISprite : UIWidget
{
	public string spriteName = "";

	// Sizing to the sprite's pixels: the placeholder art has no size, so the scale is left as it is.
	public void MakePixelPerfect()
	{
		MarkAsChanged();
	}
}
