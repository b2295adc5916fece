/*
 * Recolors one line index of a FastLineRenderer by writing the same color into its four
 * consecutive color entries, and returns false if any step throws.
 */
using DigitalRuby.FastLineRenderer;
using UnityEngine;
public static class FastLineRenderHelper {
    public static bool ChangeColor(this FastLineRenderer lineRender,int index,Color clr)
    {
        try
        {
            index *= 4;
            // The colors are split into lists of 65000 entries. For example, index 20000 becomes
            // entry 80000, which is list 1 at offset 15000.
            var list_index = index / 65000;
            index %= 65000;
            var colors =lineRender.colorsLists[list_index];

            colors[index++] = clr;
            colors[index++] = clr;
            colors[index++] = clr;
            colors[index] = clr;


            return true;
        }
        catch {
            return false;
        }
    }
}
