// Stand-in for NGUI's UILabel: a widget holding the text shown on it.
public class UILabel : UIWidget {
	public string text;
}
