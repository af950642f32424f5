/*
 * Drives one caller's request through LM_DownloadManager across frames: it waits until the manager
 * is free, requests the asset, polls its status, then collects the object. DoFrame returns 0 while
 * pending and 1 once obj holds the asset. It returns 2 after any failure, and a failure is
 * permanent for this monitor.
 */
using System;
using UnityEngine;

class AssetRequestMonitor
{
  /// <summary>
  /// Last status read from the manager: -1 before polling starts, otherwise the manager's 0/1/2
  /// progress code or an error code of 3 or more.
  /// </summary>
  public int status;
  public UnityEngine.Object obj;
  protected int mode;
  protected LM_DownloadManagerAssetList.AssetsEnum asset;


  // --- ctor / dtor ---
  public AssetRequestMonitor(LM_DownloadManagerAssetList.AssetsEnum _asset)
  {
    _AssetRequestMonitor(_asset);
  }

  // --- public methods ---
  public int DoFrame()
  {
    return _DoFrame();
  }

  // --- protected methods ---
  protected void _AssetRequestMonitor(LM_DownloadManagerAssetList.AssetsEnum _asset)
  {
    mode= 0;
    obj= null;
    status= -1;
    asset= _asset;
  }

  protected int _DoFrame()
  {
    // --- failed earlier ---
    if(mode==-1)
    {
      return 2;
    }

    if(mode==0)
    {
      // --- wait until the download manager is free ---
      if(LM_DownloadManager.CanRequest())
      {
        LM_DownloadManager.RequestAsset(asset);
        mode++;
      }
    }
    else if(mode==1)
    {
      status= LM_DownloadManager.RequestStatus();
      // Codes of 3 or higher are the asset's error codes, passed up unchanged from
      // LM_DownloadableAsset.
      if(status>=3)
      {
        LM_ErrorManager.Warning("LM_DownloadManager", "error "+status.ToString()+" in AssetRequestMonitor downloading "+asset.ToString());
        mode= -1;
        return 2;
      }

      if(status==2)
      {
        obj= LM_DownloadManager.GetAsset();
        // GetAsset also yields null when the manager is not serving a caller request, so that case
        // fails here too.
        if(obj==null)
        {
          LM_ErrorManager.Warning("LM_DownloadManager", "obj == null in AssetRequestMonitor for "+asset.ToString());
          mode= -1;
          return 2;
        }
        mode++;
        return 1;
      }
    }
    else
    {
      return 1;
    }

    return 0;
  }

} // end class AssetRequestMonitor
