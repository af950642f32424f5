/*
 * Writes a byte array to a file on a background thread started by the constructor. The caller
 * polls IsDone and then calls CleanUp, which joins the thread.
 */
using System;
using System.IO;
using System.Threading;

class SaveToFileUsingThread
{
  private bool done;
  private readonly object varLock;
  private ThreadStart job;
  private Thread thread;
  private byte[] data;
  private string filename;


  // --- ctor / dtor ---
  public SaveToFileUsingThread(string _filename, byte[] _data)
  {
    filename= _filename;
    data= _data;
    done= false;
    // varLock guards done, which the worker sets and other threads read through IsDone.
    varLock= new object();

    try
    {
      job= new ThreadStart(DoJob);
      thread= new Thread(job);
      thread.Start();
    }
    catch(Exception e)
    {
      // If the thread fails to start, done stays false, so IsDone never returns true.
      LM_ErrorManager.Error("LM_DownloadManager", "in SaveToFileUsingThread, new ThreadStart(DoJob) failed with exception "+e.ToString());
    }
  }

  // --- public methods ---
  public bool IsDone()
  {
    bool isDone= false;
    lock(varLock)
    {
      isDone= done;
    }
    return isDone;
  }

  public void CleanUp()
  {
    if(thread!=null)
    {
      thread.Join();
    }
    thread= null;
  }

  // --- private methods ---
  private void DoJob()
  {
    try
    {
      // FileMode.Create replaces any existing file at this path.
      FileStream fs= new FileStream(filename, FileMode.Create);
      BinaryWriter writer= new BinaryWriter(fs);
      writer.Write(data);
      writer.Close();
      fs.Close();
    }
    catch
    {
      LM_ErrorManager.Error("LM_DownloadManager", "in SaveToFileUsingThread, new FileStream("+filename+") failed");
    }

    // done is set even after a write failure, which shows only in the error log.
    lock(varLock)
    {
      done= true;
    }
  }

} // end class SaveToFileUsingThread
