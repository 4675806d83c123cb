// Stand-in for NGUI's UISprite: sprite name and fill as state; nothing is drawn.
public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
    public bool invert;
}
