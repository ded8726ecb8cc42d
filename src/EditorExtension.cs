/*
 * Texture helpers, of which GetResizedColors resamples a texture into a flat colour list by
 * bilinear sampling at evenly spaced UV points.
 */
using System.Collections.Generic;
using UnityEngine;

public static class EditorExtension
{
    public static Sprite[] GetSpritesFromSheet(string assetName, string fileName)
    {
        return null;
    }
    public static void SetReadability(this Texture2D texture, bool readable)
    {

    }
    public static void ResizeImported(this Texture2D texture, int maxTextureSize)
    {

    }

    public static void SetAtlas(this Texture2D texture, string atlasName)
    {

    }
    public static List<Color> GetResizedColors(this Texture2D texture, int width, int height)
    {

        List<Color> colors = new List<Color>();
        // Steps are in normalized UV space and start half a step in, so a 4-pixel-wide texture
        // resized to width 2 gives incX = 5/2/4 = 0.625 and samples at u = 0.3125 and 0.9375.
        float incX = (texture.width + 1f) / width / texture.width;
        float incY = (texture.height + 1f) / height / texture.height;
        float halfIncX = incX / 2;
        float halfIncY = incY / 2;
        // Rows form the outer loop, so the list runs row by row from v near 0, with u varying
        // fastest.
        for (float py = halfIncY; py < 1.0f; py += incY)
        {
            for (float px = halfIncX; px < 1.0f; px += incX)
            {
                colors.Add(texture.GetPixelBilinear(px, py));
            }
        }
        return colors;
    }
}
