/*
 * Keeps a table of seven bitmap fonts and draws or measures text with them, chosen by a numeric
 * font type. The fonts are built lazily inside drawing calls, at most one per call, as their
 * textures and width tables become available on LM_AssetShelf. Until a font is built, drawing with
 * it does nothing and measuring it returns zero. Restart must run before any other call because it
 * creates the table. Glyph layout and rendering are done by SingleFontData, which draws through
 * LM_HUDManager.
 */
using UnityEngine;

public class LM_FontManager
{
    protected static SingleFontData[] fonts;
    protected static bool allFontTexturesLoaded;
    
    /// <summary>
    /// Size of the fonts table; it must match the slots filled in _DrawText and the indices
    /// returned by GetFontIdxFromFontType.
    /// </summary>
    protected static int numFonts = 7; // fontTAFull, fontTAHalf, fontComicSans, fontArialN16B, fontArialN24B, fontArialN32B, fontArialN48B
    
    public static void Restart()
    {
        _Restart();
    }
    
    /// <summary>
    /// The shorter overloads default to no kerning, black text and full opacity.
    /// </summary>
    public static void DrawText(string s, int x, int y, int fontType, int anchorPoint)
    {
        _DrawText(s, x, y, fontType, anchorPoint, 0, Color.black, 1.0f);
    }
    
    public static void DrawText(string s, int x, int y, int fontType, int anchorPoint, Color color)
    {
        _DrawText(s, x, y, fontType, anchorPoint, 0, color, 1.0f);
    }
    
    public static void DrawText(string s, int x, int y, int fontType, int anchorPoint, Color color, float alpha)
    {
        _DrawText(s, x, y, fontType, anchorPoint, 0, color, alpha);
    }
    
    public static void DrawText(string s, int x, int y, int fontType, int anchorPoint, int kerningInPixels)
    {
        _DrawText(s, x, y, fontType, anchorPoint, kerningInPixels, Color.black, 1.0f);
    }
    
    public static void DrawText(string s, int x, int y, int fontType, int anchorPoint, int kerningInPixels, Color color, float alpha)
    {
        _DrawText(s, x, y, fontType, anchorPoint, kerningInPixels, color, alpha);
    }

    public static float GetTextLengthInPixels(string s, int fontType)
    {
        int fontIdx = GetFontIdxFromFontType(fontType);
        if (fonts[fontIdx] == null)
            return 0.0f;
        // Measuring always uses a kerning of one pixel, whatever kerning the later drawing call
        // uses.
        return fonts[fontIdx].GetLengthInPixels(s, 1);
    }

    //#######################################################################

    protected static void _Restart()
    {
        allFontTexturesLoaded = false;
        fonts = new SingleFontData[numFonts];
        for (int i=0; i<numFonts; i++)
            fonts[i] = null;
    }

    /// <summary>
    /// Maps public font type codes to table slots: 0, 1 and 2 map to themselves, and the pixel
    /// sizes 16, 24, 32 and 48 map to slots 3 to 6. Any other code, such as 20, falls back to slot
    /// 0 instead of failing.
    /// </summary>
    protected static int GetFontIdxFromFontType(int fontType)
    {
        if (fontType == 0)
            return 0; // fontTAFull
        if (fontType == 1)
            return 1; // fontTAHalf
        if (fontType == 2)
            return 2; // fontComicSans
        if (fontType == 16)
            return 3; // fontArialNB16
        if (fontType == 24)
            return 4; // fontArialNB24
        if (fontType == 32)
            return 5; // fontArialNB32
        if (fontType == 48)
            return 6; // fontArialNB48
        return 0;
    }

    protected static void _DrawText(string s, int x, int y, int fontType, int anchorPoint, int kerningInPixels, Color color, float alpha)
    {
        int i;

        // wait until all font textures are loaded
        if (allFontTexturesLoaded == false)
        {
            // The else-if chain builds only the first empty slot whose assets are ready, which
            // spreads construction over frames: with every asset present, slots 0 to 6 are filled
            // after seven calls. The first two fonts use a 4 by 32 grid starting at character 0,
            // which gives 128 glyphs. The others use a 10 by 10 grid starting at 32, which covers
            // codes 32 to 131.
            if ( (fonts[0] == null) && (LM_AssetShelf.textureFontTAFull != null) && (LM_AssetShelf.textFontTAFullWidths != null) )
                fonts[0] = new SingleFontData(LM_AssetShelf.textureFontTAFull, 4, 32, LM_AssetShelf.textFontTAFullWidths, 0, 0, 16, 0);
            else if ( (fonts[1] == null) && (LM_AssetShelf.textureFontTAHalf != null) && (LM_AssetShelf.textFontTAHalfWidths != null) )
                fonts[1] = new SingleFontData(LM_AssetShelf.textureFontTAHalf, 4, 32, LM_AssetShelf.textFontTAHalfWidths, 0, 0, 16, 0);
            else if ( (fonts[2] == null) && (LM_AssetShelf.textureFontComicSansB12 != null) && (LM_AssetShelf.textFontComicSansB12Widths != null) )
                fonts[2] = new SingleFontData(LM_AssetShelf.textureFontComicSansB12, 10, 10, LM_AssetShelf.textFontComicSansB12Widths, 6, 6, 15, 32);
            else if ( (fonts[3] == null) && (LM_AssetShelf.textureFontArialNB16 != null) && (LM_AssetShelf.textFontArialNB16Widths != null) )
                fonts[3] = new SingleFontData(LM_AssetShelf.textureFontArialNB16, 10, 10, LM_AssetShelf.textFontArialNB16Widths, 6, 6, 20, 32);
            else if ( (fonts[4] == null) && (LM_AssetShelf.textureFontArialNB24 != null) && (LM_AssetShelf.textFontArialNB24Widths != null) )
                fonts[4] = new SingleFontData(LM_AssetShelf.textureFontArialNB24, 10, 10, LM_AssetShelf.textFontArialNB24Widths, 6, 6, 30, 32);
            else if ( (fonts[5] == null) && (LM_AssetShelf.textureFontArialNB32 != null) && (LM_AssetShelf.textFontArialNB32Widths != null) )
                fonts[5] = new SingleFontData(LM_AssetShelf.textureFontArialNB32, 10, 10, LM_AssetShelf.textFontArialNB32Widths, 12, 12, 40, 32);
            else if ( (fonts[6] == null) && (LM_AssetShelf.textureFontArialNB48 != null) && (LM_AssetShelf.textFontArialNB48Widths != null) )
                fonts[6] = new SingleFontData(LM_AssetShelf.textureFontArialNB48, 10, 10, LM_AssetShelf.textFontArialNB48Widths, 12, 14, 60, 32);
            else
            {
                // This branch runs only when no empty slot could be filled on this call. The flag
                // becomes true only if every slot is built, so missing assets keep this scan
                // running on each later call.
                allFontTexturesLoaded = true;
                for (i=0; i<numFonts; i++)
                {
                    if (fonts[i] == null)
                    {
                        allFontTexturesLoaded = false;
                    }
                }
            }
        }
        
        int fontIdx = GetFontIdxFromFontType(fontType);
        // A font that is not built yet is skipped silently, so the first frames may show no text.
        if (fonts[fontIdx] != null)
        {
            fonts[fontIdx].DrawText (s, x, y, anchorPoint, kerningInPixels, color, alpha);
        }
    }
}
