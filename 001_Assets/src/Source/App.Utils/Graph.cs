/*
 * Plots points onto a 512 by 512 texture that starts all white and is drawn at screen position
 * (100, 10) each GUI frame. Callers mark pixels with Set, which scales y by RES and yScale, and
 * then call Apply so the changes show.
 */
using UnityEngine;

public class Graph : InGameGUIBase
{
    protected float yScale;
    protected Texture2D texture;
    protected int RES = 512;

    public Graph()
    {
        _Graph(1.0f);
    }

    public Graph(float _yScale)
    {
        _Graph(_yScale);
    }

    public override bool DoFrame()
    {
        _DoFrame();
        return false;
    }

    public int Res()
    {
        return RES;
    }

    public float Normalize(int i)
    {
        // Maps a column index to a fraction of the width, e.g. 256 becomes 0.5.
        return (float)i / (float)RES;
    }

    public void Set(int x, float y)
    {
        // Example: with yScale 1, y = 0.5 marks row (int)(0.5 * 512) = 256 in column x.
        texture.SetPixel(x, (int)(y*RES*yScale), Color.black);
    }

    public void Apply()
    {
        texture.Apply();
    }

    protected void _Graph(float _yScale)
    {
        yScale = _yScale;

        texture = new Texture2D(RES, RES);

        for (int y = 0; y < RES; y++)
        {
            for (int x = 0; x < RES; x++)
                texture.SetPixel(x, y, Color.white);
        }
    }

    protected void _DoFrame()
    {
        TAG.OnTexture(100, 10, texture);
    }
}
