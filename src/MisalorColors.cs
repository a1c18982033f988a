using UnityEngine;

public static class MisalorColors
{
    // Colors used for the logo
    public static readonly Color White = Color.white;
    /// <summary>
    /// 40% opaque white.
    /// </summary>
    public static readonly Color SmokeWhite = new Color(1f, 1f, 1f, 0.4f);
    /// <summary>
    /// Near-black, each channel 2/255.
    /// </summary>
    public static readonly Color BarrelBlack = new Color(2.0f / 255, 2.0f / 255, 2.0f / 255, 1f);
    public static readonly Color DarkTan = new Color(174.0f / 255, 154.0f / 255, 63.0f / 255, 1f);
    public static readonly Color Maize = new Color(249.0f / 255, 219.0f / 255, 76.0f / 255, 1f);
    public static readonly Color Brick = new Color(189.0f / 255, 37.0f / 255, 36.0f / 255, 1f);
    public static readonly Color Cement = new Color(155.0f / 255, 155.0f / 255, 141.0f / 255, 1f);

    // Color is used for highlights in the UI
    public static readonly Color CrossRed = new Color(177.0f / 255, 54.0f / 255, 54.0f / 255, 1f);

    // Colors used in the markets section for product tiles
    public static readonly Color SweepstakePurple = new Color(116f / 255, 61f / 255, 142f / 255, 1f);
    /// <summary>
    /// 20% opaque white, half the opacity of SmokeWhite.
    /// </summary>
    public static readonly Color DisabledWhite = new Color(1f, 1f, 1f, 0.2f);
}
