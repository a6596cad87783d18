// Stand-in for NGUI's UITexture (NGUI 3.0): a widget showing a whole texture (banners, downloaded
// images). It keeps the texture it is given in mainTexture; nothing is drawn.

public class UITexture : UIWidget
{
}
