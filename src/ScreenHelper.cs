/*
 * Sorts the current screen into Thin, Normal or Wide by its width-to-height ratio.
 */
using UnityEngine;

public class ScreenHelper {
    public enum EnumScreenType
    {
        Thin,
        Normal,
        Wide
    }
    public static ScreenHelper.EnumScreenType Style()
    {
        int width = Screen.width;
        int height = Screen.height;

        // Example: 1080x2160 gives 0.5, Thin; 1080x1920 gives 0.5625, Normal; 1536x2048 gives
        // 0.75, Wide.
        if((float)width / (float)height <= 0.5f)
        {
           return ScreenHelper.EnumScreenType.Thin;
        }
        else if ((float)width / (float)height >= 0.7f)
        {
            return ScreenHelper.EnumScreenType.Wide;
        } else
        {
            return ScreenHelper.EnumScreenType.Normal;
        }
    }
}
