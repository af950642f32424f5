using UnityEngine;

/*
 * Receives a server's answer to an online request (G.UploadOnlineRequest, GB.UploadOnlineRequest).
 * RawDataFromServer is called when the transaction is done; a request that reads the answer converts
 * the raw data in its own RawDataFromServer.
 */
public class OnlineGameIO
{
	public string	error;		// the request's error, null when the server answered
	public bool		ready;		// the server answered, or the request failed

	protected string	rawData;

	public virtual void RawDataFromServer( string data )
	{
		rawData = data;
		ready = true;
	}
}
