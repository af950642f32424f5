/*
 * Keeps one static table of seven fonts and sends every text draw or width query to the entry
 * picked by a font type code. Init must run first because it builds the table that DrawText and
 * GetTextLengthInPixels index, and the table is null until then. The public DrawText overloads
 * fill in defaults for whatever they omit: black, alpha 1 and no kerning. All of them end in
 * _DrawText, which looks up the font and passes it the full request.
 */
using UnityEngine;

public class FontManager {
    /// <summary>
    /// Filled by _Init, and indexed only through GetFontIdxFromFontType, never by a caller's type
    /// code directly.
    /// </summary>
    protected static SingleFontData[] fonts;
    public FontManager(){}

    /// <summary>
    /// Sets the table length, and _Init writes indexes 0 through 6, so this must stay at least 7.
    /// </summary>
    protected static int numFonts = 7;

    public static void Init(){
        _Init();
    }
    public static void DrawText(string s, int x, int y, int fontType, int anchorPoint){
        _DrawText(s, x, y, fontType, anchorPoint, 0, Color.black, 1.0f);
    }
    public static void DrawText(string s, int x, int y, int fontType, int anchorPoint, Color color){
        _DrawText(s, x, y, fontType, anchorPoint, 0, color, 1.0f);
    }
    public static void DrawText(string s, int x, int y, int fontType, int anchorPoint, Color color, float alpha){
        _DrawText(s, x, y, fontType, anchorPoint, 0, color, alpha);
    }
    public static void DrawText(string s, int x, int y, int fontType, int anchorPoint, int kerningInPixels){
        _DrawText(s, x, y, fontType, anchorPoint, kerningInPixels, Color.black, 1.0f);
    }
    public static void DrawText(string s, int x, int y, int fontType, int anchorPoint, int kerningInPixels, Color color, float alpha){
        _DrawText(s, x, y, fontType, anchorPoint, kerningInPixels, color, alpha);
    }
    public static float GetTextLengthInPixels(string s, int fontType){
        return fonts[GetFontIdxFromFontType(fontType)].GetLengthInPixels(s, 1);
    }

    protected static void _Init(){
        fonts = new SingleFontData[numFonts];

        fonts[0] = new SingleFontData(DropBox_FontMgr.A.taFontFullSize, 4, 32, DropBox_FontMgr.A.taFontFullSizeWidths, 0, 0, 16f, 0);
        fonts[1] = new SingleFontData(DropBox_FontMgr.A.taFontHalfSize, 4, 32, DropBox_FontMgr.A.taFontHalfSizeWidths, 0, 0, 16f, 0);
        fonts[2] = new SingleFontData(DropBox_FontMgr.A.arialNarrowBold16, 10, 10, DropBox_FontMgr.A.arialNarrowBold16Widths, 6, 6, 20f, 32);
        fonts[3] = new SingleFontData(DropBox_FontMgr.A.arialNarrowBold24, 10, 10, DropBox_FontMgr.A.arialNarrowBold24Widths, 6, 6, 30f, 32);
        fonts[4] = new SingleFontData(DropBox_FontMgr.A.arialNarrowBold32, 10, 10, DropBox_FontMgr.A.arialNarrowBold32Widths, 12, 12, 40f, 32);
        fonts[5] = new SingleFontData(DropBox_FontMgr.A.arialNarrowBold48, 10, 10, DropBox_FontMgr.A.arialNarrowBold48Widths, 12, 14, 60f, 32);
        fonts[6] = new SingleFontData(DropBox_FontMgr.A.comicSansMSBold12, 10, 10, DropBox_FontMgr.A.comicSansMSBold12Widths, 6, 6, 15f, 32);

        return;
    }
    /// <summary>
    /// Turns a type code into a table slot. Codes 0 and 1 map to themselves, 2 maps to slot 6, and
    /// 16, 24, 32 and 48 map to slots 2 to 5. Any other code, such as 20, falls back to slot 0
    /// instead of failing.
    /// </summary>
    protected static int GetFontIdxFromFontType(int fontType){
        if(fontType == 0){
            return 0;
        }
        else if(fontType == 1){
            return 1;
        }
        else if(fontType == 2){
            return 6;
        }
        else if(fontType == 16){
            return 2;
        }
        else if(fontType == 24){
            return 3;
        }
        else if(fontType == 32){
            return 4;
        }
        else if(fontType == 48){
            return 5;
        }
        return 0;
    }
    protected static void _DrawText(string s, int x, int y, int fontType, int anchorPoint, int kerningInPixels, Color color, float alpha){
        fonts[GetFontIdxFromFontType(fontType)].DrawText(s, x, y, anchorPoint, kerningInPixels, color, alpha);
        return;
    }
}
