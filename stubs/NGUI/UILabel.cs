// Stand-in for NGUI's UILabel: text, font size, colour and effects as state; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
    }

    string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public int fontSize = 16;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public bool supportEncoding = true;
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

    // Size the text would take: a character is fontSize wide, lines wrap at the label's width.
    public Vector2 printedSize
    {
        get
        {
            if (string.IsNullOrEmpty(text))
                return Vector2.zero;
            int lines = 0;
            int widest = 0;
            foreach (string line in text.Split('\n'))
            {
                // NGUI measures glyphs; here 10 characters at size 16 in width 100 give (100, 32).
                int w = line.Length * fontSize;
                int wraps = width > 0 && w > width ? (w + width - 1) / width : 1;
                lines += wraps;
                widest = Mathf.Max(widest, wraps > 1 ? width : w);
            }
            return new Vector2(widest, lines * fontSize);
        }
    }
}
