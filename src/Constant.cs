/*
 * Holds the shared effect and bullet names, the half screen size in pixels and the ratio of a
 * fixed 360 by 640 UI space to the real screen.
 */
using UnityEngine;

public class Constant
{
    public const string BULLET = "bullet1";

    public const string COLLECTGOLD = "collectGold";

    public const string BAOZHA = "baozha001";

    public static float screen_width_half = Screen.width / 2;
    public static float screen_height_half = Screen.height / 2;

    /// <summary>
    /// UI_Width and UI_Height are compile-time constants, so they are ready for these statics; a
    /// 720-pixel-wide screen gives 360 / 720 = 0.5.
    /// </summary>
    public static float screen_width_ratio = UI_Width / Screen.width;
    public static float screen_height_ratio = UI_Height / Screen.height;

    public const float UI_Width = 360;
    public const float UI_Height = 640;
	
}
