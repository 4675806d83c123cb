// Stand-in for UniWebView's UniWebViewOrientation.
public enum UniWebViewOrientation
{
    Portrait,
    LandScape
}
