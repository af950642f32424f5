/*
 * Static front for an on-screen message list and a frame-rate readout. Log writes into a chosen
 * slot (slot 0 by default), and SLog appends with scrolling. ShowErrors draws every non-empty slot
 * as a row. ShowStats feeds the smoothed frame rate and draws it 50 pixels in from the right edge.
 * Before Init, logging is silently ignored, but the Show methods use their objects without a null
 * check.
 */
using UnityEngine;

public class TAError {
    protected static ErrorStrings errorStrings;
    protected static SmoothedFrameRate smoothedFrameRate;

    public static void Log(string s){
        _Log(s, 0);
    }
    public static void Log(string s, int idx){
        _Log(s, idx);
    }
    public static void SLog(string s){
        _Log(s);
    }
    public static void Init(){
        _Init();
    }
    public static void ShowStats(float fps){
        _ShowStats(fps);
    }
    public static void ShowErrors(){
        _ShowErrors();
    }

    protected static void _Init(){
        errorStrings = new ErrorStrings();
        smoothedFrameRate = new SmoothedFrameRate();
    }
    protected static void _Log(string s){
        if(errorStrings != null){
            errorStrings.Add(s);
        }
    }
    protected static void _Log(string s, int idx){
        if(errorStrings != null){
            errorStrings.Set(s, idx);
        }
    }
    protected static void _ShowErrors(){
        int x = 50;
        int y = 30;
        // Rows step 20 pixels per slot, empty slots included, so each message keeps a row that
        // matches its index; for example, slot 3 is drawn at y = 90.
        for(int i = 0; i < errorStrings.GetSize(); i++){
            string tmpString = errorStrings.Get(i);
            if(tmpString != ""){
                string s = i.ToString()+": "+tmpString;
                int w = (int)FontManager.GetTextLengthInPixels(s, 16);
                // The backdrop is a half-transparent black box as wide as the measured text and 20
                // high, starting 16 above y and 5 left of x.
                TAG.OnSolidColor(x - 5, (y - 20 + 4), w, 20, new Color(0f, 0f, 0f, 0.5f));

                FontManager.DrawText(s, x, y, 16, 1, new Color(1f, 1f, 1f), 1f);
            }
            y += 20;
        }
        return;
    }
    protected static void _ShowStats(float fps){
        smoothedFrameRate.Add(fps);
        int smoothedFPS = (int)smoothedFrameRate.Get();
        string s = smoothedFPS.ToString();

        int x = Screen.width - 50;
        int y = 50;
        TAG.OnSolidColor(x - 5, (y - 20 + 4), 30, 20, new Color(0f, 0f, 0f, 0.5f));

        FontManager.DrawText(s, x, y, 16, 1, new Color(1f, 1f, 1f), 1f);

        return;
    }
}
