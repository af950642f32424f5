using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Base for download methods. DoFrame is called repeatedly and returns a status code; this version
/// returns 0.
/// </summary>
class LM_DownloadManagerMethod
{
	public virtual int DoFrame()
	{
		return 0;
	}
}

/// <summary>
/// Downloads serverSideAssetCacheURL into clientSideAssetCacheFilename on a worker thread, advanced
/// one step per DoFrame call.
/// </summary>
class LM_DownloadManagerMethod_Plugin : LM_DownloadManagerMethod
{
	protected string							serverSideAssetCacheURL;
	
	protected string							clientSideAssetCacheFilename;
	
	/// <summary>
	/// State machine step: 0 starts the download, 1 waits, 2 checks errors and joins the thread, 3
	/// sets permissions. It never goes past 3.
	/// </summary>
	protected int								state;
	/// <summary>
	/// Status returned by DoFrame: 0 working, 1 downloaded, 2 permissions set, 3 timed out, 4
	/// download error, 5 permission change failed.
	/// </summary>
	protected int								frameRetVal;
	protected float								startDownloadTime;
	protected GetURLUsingThread_Windows			getURLUsingThread_Windows;
	protected GetURLUsingThread_OSX				getURLUsingThread_OSX;

	public LM_DownloadManagerMethod_Plugin(
		string _serverSideAssetCacheURL,
		string _clientSideAssetCacheFilename
		) {
		
		_LM_DownloadManagerMethod_Plugin(
			_serverSideAssetCacheURL,
			_clientSideAssetCacheFilename);
	}
	
	public override int DoFrame()
	{
		return _DoFrame();
	}

	protected void _LM_DownloadManagerMethod_Plugin(
		string _serverSideAssetCacheURL,
		string _clientSideAssetCacheFilename
		) {
		
		serverSideAssetCacheURL				= _serverSideAssetCacheURL;
		
		clientSideAssetCacheFilename		= _clientSideAssetCacheFilename;
		
		state								= 0;
		frameRetVal							= 0;
		startDownloadTime					= 0.0f;
		getURLUsingThread_Windows			= null;
		getURLUsingThread_OSX				= null;
	}
	
	/// <summary>
	/// Trace: the first call starts the thread and returns 0, and state 1 keeps returning 0 until
	/// the thread finishes. The next call returns 1 or 4, and the one after runs chmod and returns
	/// 2 or 5. State then stays 3, and later calls return the same value without repeating any
	/// work.
	/// </summary>
	protected int _DoFrame()
	{
		if (state == 0) {	// connect to the server and start downloading
			
			// Only the Windows player uses the Windows class; every other platform, editors
			// included, takes the OSX path.
			if (Application.platform == RuntimePlatform.WindowsPlayer) {
				getURLUsingThread_Windows = new GetURLUsingThread_Windows(
					serverSideAssetCacheURL,
					clientSideAssetCacheFilename);
			} else {
				getURLUsingThread_OSX = new GetURLUsingThread_OSX(
					serverSideAssetCacheURL,
					clientSideAssetCacheFilename);
			}
			
			startDownloadTime = Time.time;
			
			frameRetVal = 0;
			
			state++;
		}
		else if (state == 1) {	// monitor the downloading and don't finish this state until the download has completed
			
			// After 900 seconds of Time.time (15 minutes) it returns 3 without leaving state 1, so
			// each later call returns 3 as well.
			if ((Time.time - startDownloadTime) > 900.0f) {
				LM_ErrorManager.Error(
					"LM_DownloadManagerMethod_Plugin",
					"timeout downloading " + serverSideAssetCacheURL
					);
				
				frameRetVal = 3;
				
				return frameRetVal;
			}
			
			// wait around until the download is complete
			
			if (Application.platform == RuntimePlatform.WindowsPlayer) {
				if (getURLUsingThread_Windows.IsDone()) {
					state++;
				}
			} else {
				if (getURLUsingThread_OSX.IsDone()) {
					state++;
				}
			}
			
			return frameRetVal;
		}
		else if (state == 2) {	// check for download errors, clean up threads
			
			// Preset to success and replaced by 4 on error. CleanUp's Join returns soon, because
			// done is the worker's last write.
			frameRetVal = 1;

			if (Application.platform == RuntimePlatform.WindowsPlayer) {
				if (getURLUsingThread_Windows.IsError()) {
					LM_ErrorManager.FatalError(
						"LM_DownloadManagerMethod_Plugin",
						"getURLUsingThread_Windows.IsError() == true");
					frameRetVal = 4;
				}
				
				getURLUsingThread_Windows.CleanUp();
				getURLUsingThread_Windows = null;
			} else {
				if (getURLUsingThread_OSX.IsError()) {
					LM_ErrorManager.FatalError(
						"LM_DownloadManagerMethod_Plugin",
						"getURLUsingThread_OSX.IsError() == true");
					frameRetVal = 4;
				}

				getURLUsingThread_OSX.CleanUp();
				getURLUsingThread_OSX = null;
			}

			state++;

			return frameRetVal;
		}
		else if (state == 3) {

			// give the file read and write permissions for all users
			
			if ((frameRetVal == 0) || (frameRetVal == 1)) {
				try {
					ChmodFile(clientSideAssetCacheFilename);
					frameRetVal = 2;
				} catch {
					LM_ErrorManager.Warning(
						"LM_DownloadManagerMethod_Plugin",
						"ChmodFile(" + clientSideAssetCacheFilename + ") failed"
						);
					frameRetVal = 5;
				}
			}
			
		}
		
		return frameRetVal;
	}

	/// <summary>
	/// Acts only on the macOS player and editor and does nothing elsewhere, so the caller still
	/// reports 2. Backslashes and double quotes are escaped before the path is wrapped in quotes,
	/// and Process.Start returns without waiting for chmod to finish.
	/// </summary>
	protected void ChmodFile(
		string file
		) {
		
		if ((Application.platform == RuntimePlatform.OSXPlayer) || (Application.platform == RuntimePlatform.OSXEditor)) {
			string quotedFile = (file ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"");
			Process.Start("chmod", " 666 \"" + quotedFile + "\"");
		}
	}
}

class GetURLUsingThread_Windows
{
	// PRIVATE
	
	private bool								done;

	private bool								isError;
	
	[DllImport("AGG")]
	private static extern int AGG_URLDownloadToFile(string URL, string filename);
	
	private readonly object						varLock = new object();
  
	private System.Threading.ThreadStart		job;
	private System.Threading.Thread				thread;
	
	private string								filename;
	private string								URL;
	

	
  
	/// <summary>
	/// If starting the thread throws, the error is logged and done stays false, so only the
	/// caller's timeout ends the wait.
	/// </summary>
	public GetURLUsingThread_Windows(string _URL, string _filename)
	{
		URL			= _URL;
		filename	= _filename;
		
		done		= false;
		
		isError		= false;

		try {
			job = new System.Threading.ThreadStart(DoJob);
			thread = new System.Threading.Thread(job);
			thread.Start();
		} catch (Exception e) {
			LM_ErrorManager.Error(
				"LM_DownloadManagerMethod_Plugin",
				"in GetURLUsingThread_Windows, new ThreadStart(DoJob) failed with exception " + e.ToString()
				);
		}
	}

	public bool IsDone()
	{
		bool isDone=false;
		
		lock (varLock) {
			isDone = done;
		}

		return isDone;
	}

	public bool IsError()
	{
		bool isReturnError;

		lock (varLock) {
			isReturnError = isError;
		}

		return isReturnError;
	}
	

	
	public void CleanUp()
	{
		if (thread != null) {
			thread.Join();
		}
		thread = null;
	}
	
	private void DoJob()
	{
		int urlRetVal = 0;
		urlRetVal = AGG_URLDownloadToFile(URL, filename);
		// A positive native return value counts as an error; zero or negative counts as success.
		if (urlRetVal > 0) {
			lock (varLock) {
				isError = true;
			}
		}
		
		// IsError is written before done, so once IsDone reports true, IsError will not change.
		lock (varLock) {
			done = true;
		}
	}
}
