using UnityEngine;

// Moves the top or bottom edge of a full-screen panel; callers pass -Config.NotchHeight or -Config.BannerHeight.
public static class ScreenAdapter
{
    // Adds the offset to the top edge: a negative offset lowers it below the notch.
    public static void TopAddAdapter(RectTransform rect, float offset)
    {
        Vector2 max = rect.offsetMax;
        rect.offsetMax = new Vector2(max.x, max.y + offset);
    }

    // Moves the bottom edge by minus the offset: a negative offset raises it above the banner.
    public static void BottomAdapter(RectTransform rect, float offset)
    {
        Vector2 min = rect.offsetMin;
        rect.offsetMin = new Vector2(min.x, min.y - offset);
    }
}
