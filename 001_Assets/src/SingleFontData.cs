/*
 * Holds one bitmap font laid out as a grid of equal cells in a texture, together with a per-glyph
 * advance width, and measures or draws strings with it. The constructor reads the widths from a
 * text asset. DrawText splits text into lines, and DrawTextLine maps each character to its cell
 * and draws it as a textured quad through LM_HUDManager.DoTexture.
 */
using UnityEngine;

public class SingleFontData
{
    public Texture2D texture;
    public float[] characterWidthTable;
    public int xOffset;
    public int yOffset;
    public int numRows;
    public int numCols;
    public float lineSpacing;
    public int asciiStart;
    
    public SingleFontData (Texture2D _texture, int _numRows, int _numCols, TextAsset characterWidthText, int _xOffset, int _yOffset, float _lineSpacing, int _asciiStart)
    {
        int i;
        int idx;
        int idxEnd;
        string numS;

        // Returns early and leaves every field unset; LM_FontManager constructs a font only when
        // both arguments are non-null.
        if ( (_texture == null) || (characterWidthText == null) )
            return;
        
        texture = _texture;
        numRows = _numRows;
        numCols = _numCols;
        xOffset = _xOffset;
        yOffset = _yOffset;
        lineSpacing = _lineSpacing;
        asciiStart = _asciiStart;
        
        characterWidthTable = new float[(numRows)*(numCols)];
        
        idx = 0;
        for (i=0; i<numRows*numCols; i++)
        {
            // Each grid cell needs one entry, read from after the next tab up to the following
            // carriage return. The value is stored as a fraction of the texture width, so 16 on a
            // 512-pixel texture becomes 0.03125.
            idx = characterWidthText.text.IndexOf('\t', idx);
            idx++;
            idxEnd = characterWidthText.text.IndexOf('\r', idx);
            numS = characterWidthText.text.Substring(idx, idxEnd-idx);
            characterWidthTable[i] = (float)System.Convert.ToDouble(numS)/((float)texture.width);
        }
    }
    
    // note: results are not properly calibrated for all the fonts being used
    public float GetLengthInPixels(string s, int kerningInPixels)
    {
        // note: assumes row=0
        int i;
        int asciiValue;
        int idx;
        float length;

        length = 0;
        for (i=0; i<s.Length; i++)
        {
            asciiValue = System.Convert.ToInt32(s[i]);
            // Characters outside the grid clamp to the first or last cell instead of failing.
            // Widths are scaled back to pixels and kerning is added only between characters, so
            // two characters with widths 10 and 12 and a kerning of 1 measure 23.
            idx = asciiValue - asciiStart;
            if (idx < 0)
                idx = 0;
            if (idx > numRows*numCols-1)
                idx = numRows*numCols-1;
            length += characterWidthTable[idx]*texture.width;
            if (i>0)
                length += kerningInPixels;
        }
        return length;
    }
    
    public void DrawText(string s, float x, float y, int anchorPoint, int kerningInPixels, Color color, float alpha)
    {
        int i;        
        string sLine;

        // we can do multiline text is simple way: by making each line separately
        sLine = "";
        for (i=0; i<s.Length; i++)
        {
            if (s[i] != '\n')
            {
                sLine += s[i];
            }
            else
            {
                // Empty lines draw nothing but still advance y by lineSpacing, so blank lines keep
                // their height.
                if (sLine.Length > 0)
                {
                    DrawTextLine (sLine, x, y, anchorPoint, kerningInPixels, color, alpha);
                }
                sLine = "";
                y += lineSpacing;
            }
        }
        if (sLine.Length > 0)
        {
            DrawTextLine (sLine, x, y, anchorPoint, kerningInPixels, color, alpha);
        }
        
    }
    
    public void DrawTextLine(string s, float x, float y, int anchorPoint, int kerningInPixels, Color color, float alpha)
    {
        int i;
        int asciiValue;
        
        int idx;
        int column;
        int row;
        int codeU;
        int codeV;
        float u;
        float v;
        
        // Shifts the origin by the font's offsets and up by one cell height, which places the quad
        // over the glyph.
        x = x - xOffset;
        y = y + yOffset - ((float)texture.height)/numRows;
        
        if (anchorPoint == 0) // center
        {
            float length;
            length = GetLengthInPixels(s, kerningInPixels);
            x = (float)(x - length/2.0f);
        }
        // else origin is top-left

        for (i=0; i<s.Length; i++)
        {
            asciiValue = System.Convert.ToInt32(s[i]);
            
            idx = asciiValue - asciiStart;
            if (idx < 0)
                idx = 0;
            if (idx > numRows*numCols-1)
                idx = numRows*numCols-1;
            
            // Cells are numbered row by row from the top of the image: with 32 columns, index 65
            // is column 1, row 2. On a 512 by 64 texture with 4 rows, each cell is 16 by 16
            // pixels, so u = 16 and v = 2*16 + 16 = 48 pixels.
            column = idx % numCols;
            row = (int)(idx / numCols);
            
            codeU = (int)(((float)texture.width)/numCols);
            codeV = (int)(((float)texture.height)/numRows);
            
            u = column*codeU;
            v = row*codeV;
                
            v += codeV;
            
            // so we can just call the code from LM_HUDManager
            u  = u/((float)texture.width);
            // Normalised and flipped because texture v runs bottom-up: v = 48/64 = 0.75 becomes
            // 0.25, which is the bottom of that cell, and DoTexture spans upward from there by one
            // cell height.
            v  = v/((float)texture.height);
            v  = 1.0f-v;

            // Draws the whole cell at its pixel size; the pen then advances by the glyph's own
            // width plus kerning, not by the cell width, which gives proportional spacing.
            LM_HUDManager.DoTexture(x, y, (float)codeU, (float)codeV, u, v, ((float)codeU)/((float)texture.width), ((float)codeV)/((float)texture.height), texture, alpha, color);
                        
            // kerning is in a particular font size
            x += characterWidthTable[idx]*texture.width + kerningInPixels;
        }
    }
}
