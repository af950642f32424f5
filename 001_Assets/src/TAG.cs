using UnityEngine;

// The V2 game's immediate-mode draws, made from OnPostRender: screen pixels from the top left.
// They are the L0 kernel's LM_HUDManager draws; its Restart makes the HUD materials if they are not made yet.
public class TAG
{
    public static void OnTexture(int x, int y, Texture2D texture) // at 1:1 resolution
    {
        LM_HUDManager.Restart();
        LM_HUDManager.DoTexture(x, y, texture);
    }

    public static void OnTexture(int x, int y, int w, int h, Texture2D texture)
    {
        LM_HUDManager.Restart();
        LM_HUDManager.DoTexture(x, y, w, h, texture);
    }

    public static void OnTexture(float x, float y, float w, float h, float u, float v, float du, float dv, Texture2D texture, float alpha, Color color)
    {
        LM_HUDManager.Restart();
        LM_HUDManager.DoTexture(x, y, w, h, u, v, du, dv, texture, alpha, color);
    }

    public static void OnSolidColor(int x, int y, int w, int h, Color color)
    {
        LM_HUDManager.Restart();
        LM_HUDManager.DoSolidColor(x, y, w, h, color);
    }

    public static void OnSolidScreen(Color color)
    {
        LM_HUDManager.Restart();
        LM_HUDManager.DoSolidScreen(color);
    }
}
