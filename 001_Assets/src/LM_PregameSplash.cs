/*
 * Loads the eighteen assets needed before play (splash textures, font textures and font width text
 * files) one at a time through AssetRequestMonitor, and stores each on LM_AssetShelf. On each
 * DoFrame with no request in flight, it picks the first shelf slot, in a fixed order, that is
 * still null and starts a monitor for it. The monitor is then stepped. On success the object is
 * cast and stored, and the monitor is dropped so a later frame picks the next slot. DoFrame
 * returns 0 while loading, 1 when finished or stopped early, and -1 on a download failure.
 */
using UnityEngine;

class L1_PregameSplashManifest 
{
  /// <summary>
  /// Null means no request is in flight; set when a slot is picked and cleared after a successful
  /// store.
  /// </summary>
  protected AssetRequestMonitor monitor;
  /// <summary>
  /// Tells the dispatch switch which shelf slot receives the monitor's object.
  /// </summary>
  protected LM_DownloadManagerAssetList.AssetsEnum currAsset;
  /// <summary>
  /// Checked only when no monitor is active, so an asset already being fetched finishes first.
  /// </summary>
  protected bool earlyTerminationRequested;
  /// <summary>
  /// Fraction set by the last stored asset, rising to 1 at the final one.
  /// </summary>
  protected float progress;

  // --- ctor / dtor ---
  public L1_PregameSplashManifest()
  {
    _L1_PregameSplashManifest();
  }

  // --- public methods ---
  public int DoFrame()
  {
    return _DoFrame();
  }

  public float GetProgress()
  {
    return progress;
  }

  public void RequestEarlyTermination()
  {
    earlyTerminationRequested= true;
  }

  // --- protected methods ---
  protected void _L1_PregameSplashManifest()
  {
    monitor= null;
    currAsset= LM_DownloadManagerAssetList.AssetsEnum.PRESPLASH1;
    earlyTerminationRequested= false;
    progress= 0.0f;
  }

  protected int _DoFrame()
  {  
    // --- initialize trigger ---
    if(monitor==null && earlyTerminationRequested)
    {
      // Early termination reports 1, the same as completion.
      return 1;
    }
    else if(monitor==null && LM_AssetShelf.textureSplash1==null)
    {
      // The order of this chain is the loading order. A slot that is already filled is skipped, so
      // an asset already on the shelf is not fetched again.
      currAsset= LM_DownloadManagerAssetList.AssetsEnum.PRESPLASH1;
      monitor= new AssetRequestMonitor(currAsset);
    }
    else if(monitor==null && LM_AssetShelf.textureSplash2==null)
    {
      currAsset= LM_DownloadManagerAssetList.AssetsEnum.PRESPLASH2;
      monitor= new AssetRequestMonitor(currAsset);
    }
    else if(monitor==null && LM_AssetShelf.textureSplash3a==null)
    {
      currAsset= LM_DownloadManagerAssetList.AssetsEnum.PRESPLASH3a;
      monitor= new AssetRequestMonitor(currAsset);
    }
    else if(monitor==null && LM_AssetShelf.textureSplash3b==null)
    {
      currAsset= LM_DownloadManagerAssetList.AssetsEnum.PRESPLASH3b;
      monitor= new AssetRequestMonitor(currAsset);
    }
    else if(monitor==null && LM_AssetShelf.textureFontTAFull==null)
    {
      currAsset= LM_DownloadManagerAssetList.AssetsEnum.FONT_TA_FULL;
      monitor= new AssetRequestMonitor(currAsset);
    }
    else if(monitor==null && LM_AssetShelf.textureFontTAHalf==null)
    {
      currAsset= LM_DownloadManagerAssetList.AssetsEnum.FONT_TA_HALF;
      monitor= new AssetRequestMonitor(currAsset);
    }
    else if(monitor==null && LM_AssetShelf.textureFontComicSansB12==null)
    {
      currAsset= LM_DownloadManagerAssetList.AssetsEnum.FONT_COMICSANSB12;
      monitor= new AssetRequestMonitor(currAsset);
    }
    else if(monitor==null && LM_AssetShelf.textureFontArialNB16==null)
    {
      currAsset= LM_DownloadManagerAssetList.AssetsEnum.FONT_ARIALNB16;
      monitor= new AssetRequestMonitor(currAsset);
    }
    else if(monitor==null && LM_AssetShelf.textureFontArialNB24==null)
    {
      currAsset= LM_DownloadManagerAssetList.AssetsEnum.FONT_ARIALNB24;
      monitor= new AssetRequestMonitor(currAsset);
    }
    else if(monitor==null && LM_AssetShelf.textureFontArialNB32==null)
    {
      currAsset= LM_DownloadManagerAssetList.AssetsEnum.FONT_ARIALNB32;
      monitor= new AssetRequestMonitor(currAsset);
    }
    else if(monitor==null && LM_AssetShelf.textureFontArialNB48==null)
    {
      currAsset= LM_DownloadManagerAssetList.AssetsEnum.FONT_ARIALNB48;
      monitor= new AssetRequestMonitor(currAsset);
    }
    else if(monitor==null && LM_AssetShelf.textFontTAFullWidths==null)
    {
      currAsset= LM_DownloadManagerAssetList.AssetsEnum.FONT_TA_FULL_WIDTHS;
      monitor= new AssetRequestMonitor(currAsset);
    }
    else if(monitor==null && LM_AssetShelf.textFontTAHalfWidths==null)
    {
      currAsset= LM_DownloadManagerAssetList.AssetsEnum.FONT_TA_HALF_WIDTHS;
      monitor= new AssetRequestMonitor(currAsset);
    }
    else if(monitor==null && LM_AssetShelf.textFontComicSansB12Widths==null)
    {
      currAsset= LM_DownloadManagerAssetList.AssetsEnum.FONT_COMICSANSB12_WIDTHS;
      monitor= new AssetRequestMonitor(currAsset);
    }
    else if(monitor==null && LM_AssetShelf.textFontArialNB16Widths==null)
    {
      currAsset= LM_DownloadManagerAssetList.AssetsEnum.FONT_ARIALNB16_WIDTHS;
      monitor= new AssetRequestMonitor(currAsset);
    }
    else if(monitor==null && LM_AssetShelf.textFontArialNB24Widths==null)
    {
      currAsset= LM_DownloadManagerAssetList.AssetsEnum.FONT_ARIALNB24_WIDTHS;
      monitor= new AssetRequestMonitor(currAsset);
    }
    else if(monitor==null && LM_AssetShelf.textFontArialNB32Widths==null)
    {
      currAsset= LM_DownloadManagerAssetList.AssetsEnum.FONT_ARIALNB32_WIDTHS;
      monitor= new AssetRequestMonitor(currAsset);
    }
    else if(monitor==null && LM_AssetShelf.textFontArialNB48Widths==null)
    {
      currAsset= LM_DownloadManagerAssetList.AssetsEnum.FONT_ARIALNB48_WIDTHS;
      monitor= new AssetRequestMonitor(currAsset);
    }

    // --- check if splash resource finished downloading ---
    int status= monitor.DoFrame();

    // --- error, bail out ---
    if(status==2)
    {
      // The failed monitor is kept and keeps returning 2, so every later call also logs and
      // returns -1.
      LM_ErrorManager.FatalError("L1_PregameSplashManifest", "error downloading "+currAsset.ToString());
      return -1;
    }

    // --- success, dispatch ---
    if(status==1)
    {
      switch(currAsset)
      {
        case(LM_DownloadManagerAssetList.AssetsEnum.PRESPLASH1):
          // The explicit casts throw InvalidCastException if the bundle's main asset is of another
          // type.
          LM_AssetShelf.textureSplash1= (Texture2D)monitor.obj;
          // Progress moves in steps of half a ninth, e.g. 1/9 ≈ 0.111 here, then 1/6 = 1.5/9 ≈
          // 0.167 for the second splash. Both FONT_ARIALNB48 and FONT_TA_FULL_WIDTHS set 6/9.
          progress= 1/9f;
        break;
        case(LM_DownloadManagerAssetList.AssetsEnum.PRESPLASH2):
          LM_AssetShelf.textureSplash2= (Texture2D)monitor.obj;
          progress= 1/6f;
        break;
        case(LM_DownloadManagerAssetList.AssetsEnum.PRESPLASH3a):
          LM_AssetShelf.textureSplash3a= (Texture2D)monitor.obj;
          progress= 2/9f;
        break;
        case(LM_DownloadManagerAssetList.AssetsEnum.PRESPLASH3b):
          LM_AssetShelf.textureSplash3b= (Texture2D)monitor.obj;
          // 2.5f/9 is float division, the same value as 2.5/9f.
          progress= 2.5f/9;
        break;
        case(LM_DownloadManagerAssetList.AssetsEnum.FONT_TA_FULL):
          LM_AssetShelf.textureFontTAFull= (Texture2D)monitor.obj;
          progress= 3/9f;
        break;
        case(LM_DownloadManagerAssetList.AssetsEnum.FONT_TA_HALF):
          LM_AssetShelf.textureFontTAHalf= (Texture2D)monitor.obj;
          progress= 3.5f/9;
        break;
        case(LM_DownloadManagerAssetList.AssetsEnum.FONT_COMICSANSB12):
          LM_AssetShelf.textureFontComicSansB12= (Texture2D)monitor.obj;
          progress= 4/9f;
        break;
        case(LM_DownloadManagerAssetList.AssetsEnum.FONT_ARIALNB16):
          LM_AssetShelf.textureFontArialNB16= (Texture2D)monitor.obj;
          progress= 4.5f/9;
        break;
        case(LM_DownloadManagerAssetList.AssetsEnum.FONT_ARIALNB24):
          LM_AssetShelf.textureFontArialNB24= (Texture2D)monitor.obj;
          progress= 5/9f;
        break;
        case(LM_DownloadManagerAssetList.AssetsEnum.FONT_ARIALNB32):
          LM_AssetShelf.textureFontArialNB32= (Texture2D)monitor.obj;
          progress= 5.5f/9;
        break;
        case(LM_DownloadManagerAssetList.AssetsEnum.FONT_ARIALNB48):
          LM_AssetShelf.textureFontArialNB48= (Texture2D)monitor.obj;
          progress= 6/9f;
        break;
        case(LM_DownloadManagerAssetList.AssetsEnum.FONT_TA_FULL_WIDTHS):
          LM_AssetShelf.textFontTAFullWidths= (TextAsset)monitor.obj;
          progress= 6/9f;
        break;
        case(LM_DownloadManagerAssetList.AssetsEnum.FONT_TA_HALF_WIDTHS):
          LM_AssetShelf.textFontTAHalfWidths= (TextAsset)monitor.obj;
          progress= 6.5f/9;
        break;
        case(LM_DownloadManagerAssetList.AssetsEnum.FONT_COMICSANSB12_WIDTHS):
          LM_AssetShelf.textFontComicSansB12Widths= (TextAsset)monitor.obj;
          progress= 7/9f;
        break;
        case(LM_DownloadManagerAssetList.AssetsEnum.FONT_ARIALNB16_WIDTHS):
          LM_AssetShelf.textFontArialNB16Widths= (TextAsset)monitor.obj;
          progress= 7.5f/9;
        break;
        case(LM_DownloadManagerAssetList.AssetsEnum.FONT_ARIALNB24_WIDTHS):
          LM_AssetShelf.textFontArialNB24Widths= (TextAsset)monitor.obj;
          progress= 8/9f;
        break;
        case(LM_DownloadManagerAssetList.AssetsEnum.FONT_ARIALNB32_WIDTHS):
          LM_AssetShelf.textFontArialNB32Widths= (TextAsset)monitor.obj;
          progress= 8.5f/9;
        break;
        case(LM_DownloadManagerAssetList.AssetsEnum.FONT_ARIALNB48_WIDTHS):
          LM_AssetShelf.textFontArialNB48Widths= (TextAsset)monitor.obj;
          progress= 9/9f;
        break;
      }

      // Dropping the monitor lets the next frame start the next null slot.
      monitor= null;
    }
    

    // --- done? ---
    if(LM_AssetShelf.textFontArialNB48Widths==null)
    {
      return 0;
    }
    else
    {
      return 1;
    }
  }
}
