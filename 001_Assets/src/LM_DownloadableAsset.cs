/*
 * Loads one asset bundle's main asset through a local cache file, as a state machine that DoFrame
 * advances one step at a time. A cached copy is used when one is present; otherwise a download
 * method writes the file. The file is read on a worker thread and the hash stored at its end is
 * compared with an MD5 of the rest. On a mismatch, one fresh download is tried before the asset
 * fails. DoFrame returns 0 while downloading, 1 while working, 2 when the object is ready, and 3
 * or more on error.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

class LM_DownloadableAsset
{
  protected string serverSideAssetCacheURL;
  protected string clientSideAssetCacheURL;
  protected string clientSideAssetCacheFilename;
  protected int state;
  protected float startTime;
  /// <summary>
  /// Set false only by the constructor and true by every DoFrame; InitMembers leaves it alone, so
  /// the download manager can skip assets already touched this game.
  /// </summary>
  protected bool doFrameCalledThisGame;
  /// <summary>
  /// Once this is 2 or more it stays fixed until Restart.
  /// </summary>
  protected int frameRetVal;
  protected LM_DownloadManagerMethod method;
  protected WWW www;
  protected bool startedFreshDownload;
  protected int fileSize;
  protected byte[] buffer;
  protected string computedMD5Hash;
  protected bool hashesEqual;
  protected AssetBundle assetBundle;
  protected UnityEngine.Object obj;
  protected SaveToFileUsingThread saveToFileUsingThread;
  protected LoadFromFileUsingThread loadFromFileUsingThread;


  // --- ctor / dtor ---
  public LM_DownloadableAsset(string _serverSideAssetCacheURL, string _clientSideAssetCacheURL, string _clientSideAssetCacheFilename)
  {
    _LM_DownloadableAsset(_serverSideAssetCacheURL, _clientSideAssetCacheURL, _clientSideAssetCacheFilename);
  }

  // --- public methods ---
  public void Restart()
  {
    InitMembers();
  }

  public int DoFrame()
  {
    return _DoFrame();
  }

  public UnityEngine.Object RetrieveObject()
  {
    return _RetrieveObject();
  }

  public bool HasDoFrameBeenCalledThisGame()
  {
    return doFrameCalledThisGame;
  }

  // --- protected methods ---
  protected void _LM_DownloadableAsset(string _serverSideAssetCacheURL, string _clientSideAssetCacheURL, string _clientSideAssetCacheFilename)
  {
    serverSideAssetCacheURL= _serverSideAssetCacheURL;
    clientSideAssetCacheURL= _clientSideAssetCacheURL;
    clientSideAssetCacheFilename= _clientSideAssetCacheFilename;
    InitMembers();
    doFrameCalledThisGame= false;
  }

  protected void InitMembers()
  {
    state= 0;
    startTime= Time.time;
    frameRetVal= 1;
    method= null;
    www= null;
    startedFreshDownload= false;
    fileSize= 0;
    buffer= null;
    computedMD5Hash= "";
    hashesEqual= false;
    assetBundle= null;
    obj= null;
    saveToFileUsingThread= null;
    loadFromFileUsingThread= null;
  }

  protected int _DoFrame()
  {
    doFrameCalledThisGame= true;

    // --- finished or failed ---
    if(frameRetVal>=2)
    {
      // Because final results repeat, the manager can keep polling a finished asset until its
      // object is collected.
      return frameRetVal;
    }

    // --- throttle steps ---
    if(Time.time-startTime < 0.1f)
    {
      // Each step runs only 0.1 s after the previous one, since startTime is refreshed after every
      // step; a cached asset passes through ten steps (0, 1, 3 to 10), so it takes at least about
      // one second.
      return frameRetVal;
    }

    if(state==0)
    {
      // --- look for a cached copy ---
      frameRetVal= 1;
      // GetFileSize leaves 0 for a missing or unreadable file, which state 1 treats as no cached
      // copy.
      GetFileSize();
      state++;
    }
    else if(state==1)
    {
      if(fileSize>0)
      {
        // A cached copy skips the download and goes to state 3, which measures the file again.
        state= 3;
      }
      else
      {
        // The method fetches the server URL into the cache file; frameRetVal 0 marks a download in
        // progress.
        method= new LM_DownloadManagerMethod_WWW(serverSideAssetCacheURL, clientSideAssetCacheFilename);
        startedFreshDownload= true;
        frameRetVal= 0;
        LM_ErrorManager.Info("LM_DownloadManager", "asset download initiated: "+serverSideAssetCacheURL);
        state++;
      }
    }
    else if(state==2)
    {
      // --- downloading ---
      int methodStatus= method.DoFrame();
      // Method codes of 3 or more become this asset's error code.
      if(methodStatus>=3)
      {
        LM_ErrorManager.Error("LM_DownloadManager", "LM_DownloadableAsset error for : "+serverSideAssetCacheURL);
        frameRetVal= methodStatus;
        return frameRetVal;
      }
      if(methodStatus==2)
      {
        method= null;
        frameRetVal= 1;
        state++;
      }
    }
    else if(state==3)
    {
      // The size is measured again because a download has just written the file.
      frameRetVal= 1;
      GetFileSize();
      state++;
    }
    else if(state==4)
    {
      // --- read the cached file ---
      if(fileSize<=0)
      {
        LM_ErrorManager.Error("LM_DownloadManager", "fileSize <= 0 for : "+clientSideAssetCacheFilename);
        // The state is left unchanged, so the sticky code 7 ends the asset.
        frameRetVal= 7;
      }
      else
      {
        loadFromFileUsingThread= new LoadFromFileUsingThread(clientSideAssetCacheFilename, fileSize);
        state++;
      }
    }
    else if(state==5)
    {
      if(loadFromFileUsingThread.IsDone())
      {
        loadFromFileUsingThread.CleanUp();
        // data is read only after IsDone, once the worker has finished filling it.
        buffer= loadFromFileUsingThread.data;
        loadFromFileUsingThread= null;
        state++;
      }
    }
    else if(state==6)
    {
      ComputeMD5();
      state++;
    }
    else if(state==7)
    {
      CompareComputedHashToStoredHash();
      // The buffer is released here because only the hash comparison needed it.
      buffer= null;
      state++;
    }
    else if(state==8)
    {
      // --- corrupt cache: download once more ---
      if(!hashesEqual)
      {
        // startedFreshDownload is also set by the first download in state 1, so a freshly
        // downloaded file that fails the check ends with 8 and does not loop.
        if(startedFreshDownload)
        {
          LM_ErrorManager.Error("LM_DownloadManager", "tried twice to download "+serverSideAssetCacheURL);
          frameRetVal= 8;
        }
        else
        {
          startedFreshDownload= true;
          fileSize= 0;
          // Going back to state 1 with fileSize 0 takes the download branch.
          state= 1;
          LM_ErrorManager.Warning("LM_DownloadManager", "asset re-download initiated: "+serverSideAssetCacheURL);
        }
      }
      else
      {
        www= new WWW(clientSideAssetCacheURL);
        if(www==null)
        {
          LM_ErrorManager.FatalError("LM_DownloadManager", "in LM_DownloadableAsset, www == null for "+clientSideAssetCacheURL);
        }
        state++;
      }
    }
    else if(state==9)
    {
      // While the load is not done, state 9 is polled again every 0.1 s.
      if(www.isDone && www.error!=null)
      {
        LM_ErrorManager.Error("LM_DownloadManager", "in LM_DownloadableAsset, www != null && www.isDone && www.error != null for "+clientSideAssetCacheURL);
        frameRetVal= 9;
      }
      else if(www.isDone)
      {
        assetBundle= www.assetBundle;
        state++;
      }
    }
    else if(state==10)
    {
      // --- extract the asset ---
      if(assetBundle!=null && assetBundle.mainAsset!=null)
      {
        // The main asset is instantiated as a copy; Unload(false) then frees the bundle while
        // keeping the loaded objects.
        obj= UnityEngine.Object.Instantiate(assetBundle.mainAsset);
        assetBundle.Unload(false);
        frameRetVal= 2;
        state++;
        LM_ErrorManager.Info("LM_DownloadManager", "asset loaded: "+clientSideAssetCacheFilename);
      }
      else
      {
        LM_ErrorManager.Error("LM_DownloadManager", "in LM_DownloadableAsset, assetBundle == null || assetBundle.mainAsset == null for "+clientSideAssetCacheURL);
        frameRetVal= 10;
      }
      // The bundle reference is dropped on both branches.
      assetBundle= null;
    }

    startTime= Time.time;
    return frameRetVal;
  }

  protected void GetFileSize()
  {
    fileSize= 0;
    if(File.Exists(clientSideAssetCacheFilename))
    {
      try
      {
        FileInfo info= new FileInfo(clientSideAssetCacheFilename);
        fileSize= (int)info.Length;
      }
      catch
      {
        LM_ErrorManager.Error("LM_DownloadManager", "in LM_DownloadableAsset, new FileInfo("+clientSideAssetCacheFilename+") failed");
      }
    }
  }

  protected void ComputeMD5()
  {
    // Files shorter than 25 bytes leave computedMD5Hash empty, and CompareComputedHashToStoredHash
    // then reports a mismatch, which leads to a re-download.
    if(buffer==null || buffer.Length<25)
    {
      return;
    }

    try
    {
      MD5CryptoServiceProvider md5= new MD5CryptoServiceProvider();
      // For a 1000-byte file, bytes 0 to 974 are hashed, and the stored value is read from bytes
      // 976 to 999, matching the 24-character Base64 text of a 16-byte MD5.
      computedMD5Hash= Convert.ToBase64String(md5.ComputeHash(buffer, 0, fileSize-25));
    }
    catch
    {
      LM_ErrorManager.Error("LM_DownloadManager", "in LM_DownloadableAsset, md5.ComputeHash() failed");
    }
  }

  protected void CompareComputedHashToStoredHash()
  {
    hashesEqual= false;
    if(buffer==null || buffer.Length<25)
    {
      return;
    }

    // The offset comes from fileSize, the length measured before reading, not from buffer.Length.
    string storedMD5Hash= Encoding.ASCII.GetString(buffer, fileSize-24, 24);
    if(computedMD5Hash==storedMD5Hash)
    {
      hashesEqual= true;
    }
  }

  protected UnityEngine.Object _RetrieveObject()
  {
    // The object is handed out once; later calls return null until the asset is loaded again.
    UnityEngine.Object retrieved= obj;
    obj= null;
    return retrieved;
  }

  protected void ChmodFile(string file)
  {
    if(Application.platform==RuntimePlatform.OSXPlayer || Application.platform==RuntimePlatform.OSXEditor)
    {
      System.Diagnostics.Process.Start("chmod", " 666 \""+file.Replace("\\", "\\\\").Replace("\"", "\\\"")+"\"");
    }
  }

} // end class LM_DownloadableAsset
