/*
 * Draws screen-space rectangles, either solid or textured, with immediate-mode GL calls in pixel
 * coordinates whose origin is the top-left corner. Restart builds two materials from inline shader
 * source: one uses only the vertex color, and the other multiplies a texture by the vertex color.
 * Both must exist before any drawing call. Each draw flips y into bottom-up space, scales pixels
 * into the 0..1 range set by GL.LoadOrtho, and emits one four-vertex triangle strip.
 */
using UnityEngine;
internal class LM_HUDManager
{
    /// <summary>
    /// Both materials are shared by every call; they stay null until Restart runs.
    /// </summary>
    protected static Material HUDNoTextureMaterial;
    protected static Material HUDTextureMaterial;

    public static void Restart()
    {
        CreateMaterials();
    }

    public static void DoSolidScreen(Color color)
    {
        _DoSolidScreen(color);
    }

    public static void DoSolidColor(int x, int y, int w, int h, Color color)
    {
        _DoSolidColor(x, y, w, h, color);
    }

    public static void DoTexture(int x, int y, Texture2D texture) // at 1:1 resolution
    {
        _DoTexture(x, y, texture.width, texture.height, 0, 0, 1.0f, 1.0f, texture, 1.0f, Color.white);
    }

    public static void DoTexture(int x, int y, Texture2D texture, float alpha) // at 1:1 resolution
    {
        _DoTexture(x, y, texture.width, texture.height, 0, 0, 1.0f, 1.0f, texture, alpha, Color.white);
    }

    public static void DoTexture(int x, int y, int w, int h, Texture2D texture)
    {
        _DoTexture(x, y, w, h, 0, 0, 1.0f, 1.0f, texture, 1.0f, Color.white);
    }

    public static void DoTexture(int x, int y, int w, int h, Texture2D texture, float alpha)
    {
        _DoTexture(x, y, w, h, 0, 0, 1.0f, 1.0f, texture, alpha, Color.white);
    }

    public static void DoTexture(float x, float y, float w, float h, float u, float v, float du, float dv, Texture2D texture, float alpha, Color color)
    {
        _DoTexture(x, y, w, h, u, v, du, dv, texture, alpha, color);
    }

    //#################################################

    protected static void CreateMaterials()
    {
        // Each material is created only if it is absent, so repeated Restart calls reuse the
        // existing ones.
        if (HUDTextureMaterial == null)
        {
            // Alpha blending, with depth testing, depth writes and culling all off, lets the quad
            // draw over the scene regardless of depth or winding. The texture comes from the
            // global property _HUDTATex, which _DoTexture sets before calling SetPass.
            HUDTextureMaterial = new Material(
            "Shader \"Hidden/HUDTATexture\" {" +
            "SubShader {" +
            "    Pass {" +
            "        Blend SrcAlpha OneMinusSrcAlpha" +
            "        ZTest Always Cull Off ZWrite Off" +
            "        BindChannels" +
            "        {" +
            "            Bind \"Vertex\", vertex" +
            "            Bind \"TexCoord\", texcoord" +
            "            Bind \"Color\", color" +
            "        }" +
            "        SetTexture [_HUDTATex] { combine texture * primary }" +
            "    }" +
            "}}"
            );
            // HideAndDontSave keeps the material and its shader out of the hierarchy and out of
            // saved scenes, and stops them from being unloaded as unused assets.
            HUDTextureMaterial.hideFlags = HideFlags.HideAndDontSave;
            HUDTextureMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
        }

        if (HUDNoTextureMaterial == null)
        {
            // This is the same pass, but its output is the vertex color alone, so GL.Color sets
            // both the fill and its alpha.
            HUDNoTextureMaterial = new Material(
            "Shader \"Hidden/HUDTANoTexture\" {" +
            "SubShader {" +
            "    Pass {" +
            "        Blend SrcAlpha OneMinusSrcAlpha" +
            "        ZTest Always Cull Off ZWrite Off" +
            "        BindChannels" +
            "        {" +
            "            Bind \"Vertex\", vertex" +
            "            Bind \"TexCoord\", texcoord" +
            "            Bind \"Color\", color" +
            "        }" +
            "        SetTexture [_Dummy] { combine primary }" +
            "    }" +
            "}}"
            );
            HUDNoTextureMaterial.hideFlags = HideFlags.HideAndDontSave;
            HUDNoTextureMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
        }
    }

    protected static void _DoSolidScreen(Color color)
    {
        _DoSolidColor(0, 0, Screen.width, Screen.height, color);
    }

    protected static void _DoSolidColor(int x, int y, int w, int h, Color color)
    {
        // Converts the top-left-origin y into GL's bottom-up rows: on a 600-pixel screen, y = 0
        // becomes 599, which makes yf about 0.998.
        y = Screen.height - y - 1;
        
        if (HUDNoTextureMaterial.SetPass(0) == true)
        {
            GL.PushMatrix();
            GL.LoadOrtho(); // make 0..1
            GL.Begin(GL.TRIANGLE_STRIP);
                GL.Color(color);
                
                float xf,yf,wf,hf;
                xf = ((float)x)/((float)Screen.width);
                yf = ((float)y)/((float)Screen.height);
                wf = ((float)w)/((float)Screen.width);
                hf = ((float)h)/((float)Screen.height);
                
                // The strip order top-left, top-right, bottom-left, bottom-right yields two
                // triangles, and the rectangle extends downward from yf by hf.
                GL.Vertex3(xf     , yf     , 0);
                GL.Vertex3(xf+wf  , yf     , 0);
                GL.Vertex3(xf     , yf-hf  , 0);
                GL.Vertex3(xf+wf  , yf-hf  , 0);
            GL.End();
            GL.PopMatrix();
        }
        else
        {
            // A failed SetPass only logs a warning and skips the draw.
            LM_ErrorManager.Warning("LM_HUDManager", "HUDNoTextureMaterial.SetPass(0) returned error");
        }
    }

    protected static void _DoTexture(float x, float y, float w, float h, float u, float v, float du, float dv, Texture2D texture, float alpha, Color color)
    {
        y = Screen.height - y - 1;
        
        // The texture must be bound globally before SetPass so that the pass uses it for this
        // draw.
        Shader.SetGlobalTexture("_HUDTATex", texture);
        if (HUDTextureMaterial.SetPass(0) == true)
        {
            GL.PushMatrix();
            GL.LoadOrtho(); // make 0..1
            GL.Begin(GL.TRIANGLE_STRIP);
            
                float xf,yf,wf,hf;
                Color colorf;

                // The alpha argument replaces the color's own alpha; the simpler overloads pass
                // white, so only the texture's colors show.
                colorf = new Color(color.r, color.g, color.b, alpha);
                GL.Color(colorf);

                xf = ((float)x)/((float)Screen.width );
                yf = ((float)y)/((float)Screen.height);
                wf = ((float)w)/((float)Screen.width );
                hf = ((float)h)/((float)Screen.height);
                
                // Texture v grows upward, so the top vertices take v+dv and the bottom ones take
                // v; the default 0, 0, 1, 1 maps the whole texture once.
                GL.TexCoord2(u     , v+dv);
                GL.Vertex3(xf     , yf     , 0);
                GL.TexCoord2(u+du  , v+dv);
                GL.Vertex3(xf+wf  , yf     , 0);
                GL.TexCoord2(u     , v   );
                GL.Vertex3(xf     , yf-hf  , 0);
                GL.TexCoord2(u+du  , v   );
                GL.Vertex3(xf+wf  , yf-hf  , 0);
            GL.End();
            GL.PopMatrix();
        }
        else
        {
            LM_ErrorManager.Warning("LM_HUDManager", "HUDTextureMaterial.SetPass(0) returned error");
        }
    }
}
