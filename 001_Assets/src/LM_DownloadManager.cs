/*
 * Runs one asset fetch at a time for the whole game, over a table of LM_DownloadableAsset objects
 * indexed by the asset enum. A caller checks CanRequest, calls RequestAsset, polls RequestStatus,
 * and collects the object with GetAsset once the status is 2. DoFrame must run every frame for any
 * fetch to advance. While no fetch is running, it also prefetches a few assets from
 * assetDownloadOrder in the background and discards their loaded objects. Restart must run first,
 * because it sets the cache paths and builds the asset table.
 */
using System;
using System.IO;
using UnityEngine;

class LM_DownloadManager
{
  protected static int assetIdx;
  /// <summary>
  /// Result of the current asset's last DoFrame: 0 downloading, 1 working, 2 ready, 3 or more
  /// error; RequestAsset resets it to 0.
  /// </summary>
  protected static int assetDoFrameStatus;
  /// <summary>
  /// True for a caller request and false for a background prefetch; it decides whether DoFrame or
  /// GetAsset frees the slot on completion.
  /// </summary>
  protected static bool clientRequested;
  protected static bool doneAutoDownloading;
  /// <summary>
  /// Time.time before which no background prefetch may start.
  /// </summary>
  protected static float startTimeForNextDownload;
  /// <summary>
  /// NONE means the single fetch slot is free.
  /// </summary>
  protected static LM_DownloadManagerAssetList.AssetsEnum assetBeingRequested;
  protected static LM_DownloadableAsset[] assets;

  protected static string serverSideAssetCacheURL= "http://assets.example/OnlineAssetResources/Assets/";
  protected static string clientSideAssetCacheURL= "file://"+Application.dataPath+"/../../cache2/";
  protected static string clientSideAssetCacheFilePrefix= Application.dataPath+"/../../cache2/";


  // --- public methods ---
  public static void Restart()
  {
    _Restart();
  }

  public static void DoFrame()
  {
    _DoFrame();
  }

  public static bool CanRequest()
  {
    return assetBeingRequested==LM_DownloadManagerAssetList.AssetsEnum.NONE;
  }

  public static void RequestAsset(LM_DownloadManagerAssetList.AssetsEnum asset)
  {
    _RequestAsset(asset);
  }

  public static int RequestStatus()
  {
    return assetDoFrameStatus;
  }

  public static UnityEngine.Object GetAsset()
  {
    return _GetAsset();
  }

  // --- protected methods ---
  protected static void _Restart()
  {
    // --- the editor keeps its cache inside the project ---
    if(Application.platform==RuntimePlatform.OSXEditor || Application.platform==RuntimePlatform.WindowsEditor)
    {
      // Editor builds replace both cache locations set by the field initializers.
      clientSideAssetCacheURL= "file://"+Application.dataPath+"/AssetBundles_EditorCache/";
      clientSideAssetCacheFilePrefix= Application.dataPath+"/AssetBundles_EditorCache/";
    }

    // --- players create the cache folder on demand ---
    if(Application.platform==RuntimePlatform.OSXPlayer || Application.platform==RuntimePlatform.WindowsPlayer)
    {
      try
      {
        if(!Directory.Exists(clientSideAssetCacheFilePrefix))
        {
          Directory.CreateDirectory(clientSideAssetCacheFilePrefix);
          ChmodDir(clientSideAssetCacheFilePrefix);
        }
      }
      catch
      {
        LM_ErrorManager.FatalError("LM_DownloadManager", "cannot create clientSide asset cache folder");
      }
    }

    assetIdx= 0;
    assetDoFrameStatus= 0;
    clientRequested= false;
    doneAutoDownloading= false;
    // The first background prefetch waits 10 seconds after a restart.
    startTimeForNextDownload= Time.time+10f;
    assetBeingRequested= LM_DownloadManagerAssetList.AssetsEnum.NONE;

    // One entry per enum value, built by casting the index to the enum, so any asset requested
    // must have an enum value below 80.
    assets= new LM_DownloadableAsset[80];
    for(int i= 0; i < assets.Length; ++i)
    {
      string filename= LM_DownloadManagerAssetList.GetAssetFilename((LM_DownloadManagerAssetList.AssetsEnum)i);
      assets[i]= new LM_DownloadableAsset(serverSideAssetCacheURL+filename, clientSideAssetCacheURL+filename, clientSideAssetCacheFilePrefix+filename);
    }
  }

  protected static void _RequestAsset(LM_DownloadManagerAssetList.AssetsEnum asset)
  {
    // Requests made while busy are dropped silently; AssetRequestMonitor checks CanRequest before
    // calling.
    if(assetBeingRequested!=LM_DownloadManagerAssetList.AssetsEnum.NONE)
    {
      return;
    }

    assetBeingRequested= asset;
    // Restarting the entry lets a previously finished or failed asset run its whole check again,
    // starting with the cache lookup.
    assets[(int)assetBeingRequested].Restart();
    assetDoFrameStatus= 0;
    clientRequested= true;
    LM_ErrorManager.Info("LM_DownloadManager", "asset requested: "+asset.ToString());
  }

  protected static void _DoFrame()
  {
    // --- idle: pick the next asset to fetch in the background ---
    if(assetBeingRequested==LM_DownloadManagerAssetList.AssetsEnum.NONE)
    {
      if(doneAutoDownloading || startTimeForNextDownload-Time.time > 0f)
      {
        return;
      }

      do
      {
        // assetIdx is incremented before use, so from its reset value of 0 this visits entries 1,
        // 2 and 3 of assetDownloadOrder; reaching 4 stops prefetching until the next Restart.
        assetIdx++;
        if(assetIdx>=4)
        {
          doneAutoDownloading= true;
          LM_ErrorManager.Info("LM_DownloadManager", "done AutoDownloading");
          return;
        }
        assetBeingRequested= LM_DownloadManagerAssetList.assetDownloadOrder[assetIdx];
      }
      while(assets[(int)assetBeingRequested].HasDoFrameBeenCalledThisGame());

      assets[(int)assetBeingRequested].Restart();
      clientRequested= false;
      LM_ErrorManager.Info("LM_DownloadManager", "asset check initiated: "+assetBeingRequested.ToString());
    }

    // --- advance the current asset ---
    assetDoFrameStatus= assets[(int)assetBeingRequested].DoFrame();
    // A finished prefetch frees the slot at once and its object is dropped; a finished caller
    // request stays at 2, holding the slot until GetAsset is called.
    if(assetDoFrameStatus==2 && !clientRequested)
    {
      assets[(int)assetBeingRequested].RetrieveObject();
      // Integer Random.Range excludes its upper bound, so the next prefetch waits 5 to 9 seconds.
      startTimeForNextDownload= Time.time+5f+UnityEngine.Random.Range(0,5);
      assetBeingRequested= LM_DownloadManagerAssetList.AssetsEnum.NONE;
      assetDoFrameStatus= 0;
    }
  }

  protected static UnityEngine.Object _GetAsset()
  {
    // Returns null until the fetch is ready, and always for background prefetches.
    if(assetDoFrameStatus!=2 || !clientRequested)
    {
      return null;
    }

    UnityEngine.Object asset= assets[(int)assetBeingRequested].RetrieveObject();
    startTimeForNextDownload= Time.time+5f+UnityEngine.Random.Range(0,5);
    assetBeingRequested= LM_DownloadManagerAssetList.AssetsEnum.NONE;
    assetDoFrameStatus= 0;
    return asset;
  }

  protected static void ChmodDir(string dir)
  {
    if(Application.platform==RuntimePlatform.OSXPlayer || Application.platform==RuntimePlatform.OSXEditor)
    {
      // The directory name is quoted with backslashes and quotes escaped; on macOS the folder
      // becomes readable, writable and enterable by every user.
      System.Diagnostics.Process.Start("chmod", " 777 \""+dir.Replace("\\", "\\\\").Replace("\"", "\\\"")+"\"");
    }
  }

} // end class LM_DownloadManager
