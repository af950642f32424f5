/*
 * Appends tagged log lines to a text file beside the game's data folder so the messages outlast
 * the session. Restart sets the file path and deletes the previous log, and it must run before any
 * logging. The public methods forward to protected versions, which prefix a severity and a source
 * tag and pass the line to SaveToFile.
 */
using System.IO;
using UnityEngine;

internal class LM_ErrorManager
{
    protected static string filename;
    
    public static void Restart()
    {
        _Restart();
    }
    
    public static void DoFrame()
    {
        _DoFrame();
    }

    public static void Info(string file, string msg)
    {
        _Info(file, msg);
    }

    public static void Warning(string file, string msg)
    {
        _Warning(file, msg);
    }

    public static void Error(string file, string msg)
    {
        _Error(file, msg);
    }

    public static void FatalError(string file, string msg)
    {
        _FatalError(file, msg);
    }

    //#######

    protected static void _Restart()
    {
        // The log sits one folder above Application.dataPath, and deleting it starts each session
        // with an empty log; a failed delete is ignored.
        filename = Application.dataPath + "/../errors_game.txt";
        try
        {
            File.Delete(filename);
        }
        catch
        {
        }
    }

    protected static void _DoFrame()
    {
    }

    protected static void _Info(string file, string msg)
    {
        SaveToFile("[INFO in "+file+"] - "+msg);
    }

    protected static void _Warning(string file, string msg)
    {
        SaveToFile("[WARNING in "+file+"] - "+msg);
    }

    protected static void _Error(string file, string msg)
    {
        SaveToFile("[ERROR in "+file+"] - "+msg);
    }

    protected static void _FatalError(string file, string msg)
    {
        SaveToFile("[FATAL ERROR in "+file+"] - "+msg);
        // Quit runs only after the line is written, so the fatal message is on disk first; in the
        // editor, Quit has no effect.
        Application.Quit();
    }

    private static void SaveToFile(string msg)
    {
        // try to open it, if not then create it
        try
        {
            // Restart must run first: while filename is still null, AppendText throws and the
            // catch below quits the program.
            StreamWriter stream = File.AppendText(filename);
            stream.WriteLine(msg);
            stream.Close();
        }
        catch
        {
          // A write that fails for any reason is logged to the Unity console instead, and then the
          // program ends.
          Debug.Log("cannot write to [" + filename + "]: " + msg);
          Application.Quit();
        }
    }
}
