// Stand-in for the UI plug-in's UILabel (a text widget; headless, the text is kept, not drawn).

public class UILabel : UIWidget
{
	public UIFont font;
	public string text = "";
	public int lineWidth;
	public int maxLineCount;
}
