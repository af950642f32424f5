/*
 * Fetches a URL and stores the result in a local file, either through an external helper that
 * exchanges files in a shared folder or through Unity's WWW class. GetURLUsingThread_OSX runs the
 * file exchange on a worker thread, polling GetURLFromPluginUsingFileMessages until the helper
 * replies or ten seconds pass. LM_DownloadManagerMethod_WWW is a per-frame state machine that
 * downloads the bytes, checks them, copies them, and saves them through a worker thread in
 * SaveToFileUsingThread_WWW. Both thread classes publish completion through a lock-guarded flag
 * that the main thread polls, and CleanUp joins the thread afterwards.
 */
using System;
using System.IO; // unfortunately this is necessary for GetURLFromPluginUsingFileMessages, see below
using System.Text; // this is for Encoding
using System.Security.Cryptography; // this is for HMAC
using System.Threading;
using UnityEngine;

internal class GetURLUsingThread_OSX
{
    private bool done;
    private bool isError;
    /// <summary>
    /// Guards done and isError, which the worker thread writes and the main thread reads through
    /// IsDone and IsError.
    /// </summary>
    private readonly object varLock;
    private ThreadStart job;
    private Thread thread;
    
    // these are the Unity dynamic asset bundles
    private string filename;
    private string URL;
    
    public GetURLUsingThread_OSX(string _URL, string _filename)
    {
        URL = _URL;
        filename = _filename;
        done = false;
        isError = false;
        varLock = new object();
        try
        {
            job = new ThreadStart(DoJob);
            thread = new Thread(job);
            // The job starts at once from the constructor; if starting fails, an error is logged
            // and done never becomes true.
            thread.Start();
        }
        catch (Exception e)
        {
            LM_ErrorManager.Error("LM_DownloadManagerMethod_Plugin", "in GetURLUsingThread_OSX, new ThreadStart(DoJob) failed with exception "+e.ToString());
        }
    }
    
    public bool IsDone()
    {
        bool ret = false;
        lock(varLock)
        {
            ret = done;
        }
        return ret;
    }
    
    public bool IsError()
    {
        bool ret = false;
        lock(varLock)
        {
            ret = isError;
        }
        return ret;
    }
    
    /// <summary>
    /// Join blocks until DoJob returns, so call this only after IsDone reports true, or the frame
    /// will stall.
    /// </summary>
    public void CleanUp()
    {
        if (thread != null)
        {
            thread.Join();
        }
        thread = null;
    }

    // this is necessary because Time.time is not usable when we're not in the main thread
    private int GetTimestamp()
    {
        DateTime t = new DateTime(1970,1,1,0,0,0,0);
        // Gives whole seconds since a fixed reference time, read from the wall clock; only
        // differences between two calls are used, for the timeout.
        return (int)((DateTime.Now - t).TotalSeconds);
    }
        
    // NOTE: reports errors (LM_ErrorManager.Error), but does not exit program before cap and brushes will be missing.
    private void DoJob()
    {
        GetURLFromPluginUsingFileMessages getURLUsingThread = new GetURLFromPluginUsingFileMessages(URL, filename);
        getURLUsingThread.MakeRequest();
        int time = GetTimestamp();
        // Polls once per second, and once more than ten seconds have passed it marks an error and
        // stops waiting.
        while (!getURLUsingThread.IsDone())
        {
            Thread.Sleep(1000); // 1 second sleep
            if (GetTimestamp()-time>10)
            {
                lock(varLock)
                {
                    isError = true;
                    LM_ErrorManager.Error("LM_DownloadManagerMethod_Plugin", "timeout in GetURLUsingThread_OSX.DoJob()");
                }
                break;
            }
        }
        // The request's own error state is checked even after a timeout, so failures in writing
        // the request or copying the reply are reported here too.
        if (getURLUsingThread.IsError())
        {
            lock(varLock)
            {
                isError = true;
                LM_ErrorManager.Error("LM_DownloadManagerMethod_Plugin", "getURL error in GetURLUsingThread_OSX.DoJob()");
            }
        }
        // done is set last, after every error flag, so a reader that sees done also sees the final
        // value of isError.
        lock(varLock)
        {
            done = true;
        }
    }

}
/// <summary>
/// Client side of a file-based exchange: MakeRequest writes the URL and its HMAC-SHA1 into a shared
/// folder, and IsDone later looks there for the helper's reply and copies it to the destination.
/// </summary>
internal class GetURLFromPluginUsingFileMessages
{
    protected bool isError;

    protected string requestURL;
    protected string destinationFilename;
    
    public GetURLFromPluginUsingFileMessages(string URL, string filename)
    {
        isError = false;
        requestURL = URL;
        destinationFilename = filename;
    }
    
    public void MakeRequest()
    {
    
        // The HMAC key is assembled from single characters appended across this method. Two of the
        // appends depend on conditions, so on a platform other than the OSX player or editor the
        // key, and therefore the hash, differs.
        string secretPadding = "";
        
        // write s
        secretPadding += 's';
  
        // create request_data.txt
        try
        {
            // write A
            secretPadding += 'A';
            // Writes the raw URL text, and CreateText overwrites any earlier request file. A
            // failure sets isError, but the hash file is still written.
            StreamWriter sw = File.CreateText("/Library/Application Support/TimezAttack/request_data.txt");
            sw.Write(requestURL);
            sw.Close();
        }
        catch
        {
            isError = true;
            LM_ErrorManager.Warning("LM_DownloadManagerMethod_Plugin", "File.CreateText(request_data.txt) failed");
        }
        
        // write f
        secretPadding += 'f';
        
        Encoding ascii = new UTF8Encoding();
        
        // write E
        secretPadding += 'E';
        
        // write request_msg.txt
        // use hmac sha1 encoding
        if (Time.time>=0)
            secretPadding += '1';
        
        // write t
        if ((Application.platform == RuntimePlatform.OSXPlayer) || (Application.platform == RuntimePlatform.OSXEditor))
            secretPadding += 't';
        HMACSHA1 hmacsha1 = null;
        byte[] hmacsha1Bytes = null;
        try
        {
            // write y
            secretPadding += 'y';
            hmacsha1 = new HMACSHA1(ascii.GetBytes(secretPadding));
            hmacsha1Bytes = hmacsha1.ComputeHash(ascii.GetBytes(requestURL.ToCharArray()));
        }
        catch
        {
            LM_ErrorManager.Warning("LM_DownloadManagerMethod_Plugin", "hmac.ComputeHash("+requestURL+") failed");
        }
        try
        {
            FileStream fs = new FileStream("/Library/Application Support/TimezAttack/request_msg.txt", FileMode.Create);
            BinaryWriter w = new BinaryWriter(fs);
            // If hashing failed, hmacsha1Bytes is still null and Write throws, which lands in the
            // catch below and sets isError.
            w.Write(hmacsha1Bytes);
            w.Close();
            fs.Close();
        }
        catch
        {
            isError = true;
            LM_ErrorManager.Warning("LM_DownloadManagerMethod_Plugin", "new FileStream(request_msg.txt) failed");
        }
    }
    
    /// <summary>
    /// Returns false until the response message file reads exactly "done"; a missing or unreadable
    /// file counts as not done. Once done, it copies the response data over the destination and
    /// deletes both response files. It returns true even if those steps fail, since a failure only
    /// sets isError.
    /// </summary>
    public bool IsDone()
    {
        bool done = false;
        try
        {
            StreamReader sr = File.OpenText("/Library/Application Support/TimezAttack/response_msg.txt");
            string response = sr.ReadToEnd();
            sr.Close();
            if (response == "done")
                done = true;
        }
        catch
        {
        }
        if (!done)
            return false;

        try
        {
            // done, so we get response_data.txt
            File.Copy("/Library/Application Support/TimezAttack/response_data.txt", destinationFilename, true);
        }
        catch
        {
            isError = true;
            LM_ErrorManager.Warning("LM_DownloadManagerMethod_Plugin", "File.Copy(response_data.txt) failed");
        }
        try
        {
            // Removing both response files means a later IsDone call does not find this reply's
            // done message again.
            File.Delete("/Library/Application Support/TimezAttack/response_data.txt");
        }
        catch
        {
            isError = true;
            LM_ErrorManager.Warning("LM_DownloadManagerMethod_Plugin", "File.Delete(response_data.txt) failed");
        }
        try
        {
            File.Delete("/Library/Application Support/TimezAttack/response_msg.txt");
        }
        catch
        {
            isError = true;
            LM_ErrorManager.Warning("LM_DownloadManagerMethod_Plugin", "File.Delete(response_msg.txt) failed");
        }
        
        return true;
    }

    public bool IsError()
    {
        return isError;
    }
}
/// <summary>
/// Steps through one download per DoFrame call and reports progress as a code: 0 waiting, 1 busy, 2
/// finished, and 3 to 6 for timeout, download error, bad data and failed permission change.
/// </summary>
internal class LM_DownloadManagerMethod_WWW : LM_DownloadManagerMethod
{
    protected string serverSideAssetCacheURL;
    protected string clientSideAssetCacheFilename;
    
    /// <summary>
    /// Current step, from 0 to 5; each DoFrame call runs the branch for this step and advances it
    /// when the step completes.
    /// </summary>
    protected int state;
    protected int frameRetVal;
    
    protected WWW www;
    protected byte[] data;
    
    protected float startDownloadTime;
    
    protected SaveToFileUsingThread_WWW saveToFileUsingThread_WWW;
    
    public LM_DownloadManagerMethod_WWW (string _serverSideAssetCacheURL, string _clientSideAssetCacheFilename)
    {
        _LM_DownloadManagerMethod_WWW (_serverSideAssetCacheURL, _clientSideAssetCacheFilename);
    }
    
    public override int DoFrame ()
    {
        return _DoFrame();
    }

    //#################################################

    protected void _LM_DownloadManagerMethod_WWW(string _serverSideAssetCacheURL, string _clientSideAssetCacheFilename)
    {
        serverSideAssetCacheURL = _serverSideAssetCacheURL;
        clientSideAssetCacheFilename = _clientSideAssetCacheFilename;
        
        state = 0;
        frameRetVal = 0;
        
        www = null;
        data = null;
                
        startDownloadTime = 0 ;
        
        saveToFileUsingThread_WWW = null;
    }
    
    protected int _DoFrame ()
    {
        if (state == 0)
        {
            www = new WWW (serverSideAssetCacheURL);
            startDownloadTime = Time.time;
            
            frameRetVal = 0;
            state++;
        }
        else if (state == 1)
        {
            // The ten-second limit counts game time from the frame the request was created. The
            // state stays 1, so every later call returns these error codes again.
            if ( (Time.time - startDownloadTime) > 10 )
            {
                LM_ErrorManager.Error("LM_DownloadManagerMethod_WWW", "timeout downloading "+serverSideAssetCacheURL);
                frameRetVal = 3; // error: timeout
                return frameRetVal;
            }
            if ( (www != null) && (www.isDone) && (www.error != null) )
            {
                LM_ErrorManager.Error("LM_DownloadManagerMethod_WWW", "www != null && www.isDone && www.error != null for "+serverSideAssetCacheURL);
                frameRetVal = 4; // error: cannot find file
                return frameRetVal;
            }
            if ( (www != null) && (www.isDone) )
            {
                // A valid reply is at least eight bytes, and its first eight bytes decoded as
                // UTF-8 must equal "UnityWeb". Otherwise code 5 is set and the state stays 1, so
                // the check repeats on later calls.
                if ( (www.bytes.Length < 8) || (System.Text.Encoding.UTF8.GetString (www.bytes, 0, 8) != "UnityWeb") )
                {
                    LM_ErrorManager.Error("LM_DownloadManagerMethod_WWW", "www.bytes.Length < 8 || System.Text.Encoding.UTF8.GetString(www.bytes, 0, 8) != UnityWeb for "+serverSideAssetCacheURL);
                    frameRetVal = 5; // error: bad www.bytes
                }
                else
                {
                    state++;
                }
            }
        }
        else if (state == 2)
        {
            frameRetVal = 1; // activity
            // Copies the bytes out so the WWW object can be disposed in the next step while the
            // save thread keeps the data.
            data = new byte[www.bytes.Length];
            System.Buffer.BlockCopy (www.bytes, 0, data, 0, www.bytes.Length);
            
            state++;
        }
        else if (state == 3)
        {
            frameRetVal = 1; // activity
            
            www.Dispose();
            www = null;
            
            saveToFileUsingThread_WWW = new SaveToFileUsingThread_WWW(clientSideAssetCacheFilename, data);
            state++;
        }
        else if (state == 4)
        {
            frameRetVal = 1; // activity
            
            if (saveToFileUsingThread_WWW.IsDone())
            {
                saveToFileUsingThread_WWW.CleanUp();
                saveToFileUsingThread_WWW = null;
                
                data = null;
                    
                try
                {
                    ChmodFile (clientSideAssetCacheFilename);
                    frameRetVal = 2; // done
                }
                catch
                {
                    LM_ErrorManager.Warning("LM_DownloadManagerMethod_WWW", "ChmodFile("+clientSideAssetCacheFilename+") failed" );
                    frameRetVal = 6; // error: cannot write
                }
                
                // State 5 matches no branch, so later calls just return the final code, 2 or 6.
                state++;
                return frameRetVal;
            }
            return frameRetVal;
        }
        
        return frameRetVal;
    }

    protected void ChmodFile (string file)
    {
        if ((Application.platform == RuntimePlatform.OSXPlayer) || (Application.platform == RuntimePlatform.OSXEditor))
        {
            // Escapes backslashes first and double quotes second, so the path can be wrapped in
            // quotes as one argument; this order keeps the added backslashes from being escaped
            // again.
            string quotedFile = file.Replace("\\", "\\\\").Replace("\"", "\\\"");
            // Starts chmod without waiting for it; mode 666 grants read and write to owner, group
            // and others. Other platforms skip this step.
            System.Diagnostics.Process.Start("chmod", " 666 \""+quotedFile+"\"");
        }
    }
} // class LM_DownloadManagerMethod_WWW
/// <summary>
/// Writes a byte array to a file on a worker thread, using the same lock-guarded done flag and
/// CleanUp pattern as GetURLUsingThread_OSX.
/// </summary>
internal class SaveToFileUsingThread_WWW
{
    private bool done;
    private readonly object varLock;
    private ThreadStart job;
    private Thread thread;
    
    // these are the Unity dynamic asset bundles
    private byte[] data;
    private string filename;
    
    public SaveToFileUsingThread_WWW(string _filename, byte[] _data)
    {
        filename = _filename;
        data = _data;
        done = false;
        varLock = new object();
        try
        {
            job = new ThreadStart(DoJob);
            thread = new Thread(job);
            thread.Start();
        }
        catch (Exception e)
        {
            LM_ErrorManager.Error("LM_DownloadManagerMethod_WWW", "in SaveToFileUsingThread_WWW, new ThreadStart(DoJob) failed with exception "+e.ToString());
        }
    }
    
    public bool IsDone()
    {
        bool ret = false;
        lock(varLock)
        {
            ret = done;
        }
        return ret;
    }
    
    public void CleanUp()
    {
        if (thread != null)
        {
            thread.Join();
        }
        thread = null;
    }
        
    private void DoJob()
    {
        try
        {
            // FileMode.Create replaces any existing file. A failure is only logged, and done is
            // set whether or not the write succeeded.
            FileStream fs = new FileStream (filename, FileMode.Create);
            BinaryWriter w = new BinaryWriter (fs);
            w.Write (data);
            w.Close();
            fs.Close();
        }
        catch
        {
            LM_ErrorManager.Warning("LM_DownloadManagerMethod_WWW", "new FileStream("+filename+") failed");
        }

        lock(varLock)
        {
            done = true;
        }
    }
}
