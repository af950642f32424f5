using UnityEngine;
using System.Collections;

public class InternetIO_script : MonoBehaviour {
	public static InternetIO_script  s_InternetIO_script;

	public static void UploadScreenShot ()
	{
		_UploadScreenShot();
	}

	public void Awake()
	{
		s_InternetIO_script = this;
	}
	
	protected static void _UploadScreenShot ()
	{
		// Needs Awake to have run on an instance first. The coroutine is started by name, so
		// UploadPNG must keep that name.
		s_InternetIO_script.StartCoroutine("UploadPNG");
	}	
	
	public IEnumerator UploadPNG() 
	{
		// We should only read the screen buffer after rendering is complete
		yield return new WaitForEndOfFrame();
		
		// Create a texture the size of the screen, RGB24 format
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		
		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		
		// Encode texture into PNG
		byte[] bytes = tex.EncodeToPNG();
		// Only the PNG bytes are kept after this point.
		Destroy(tex);
		
		// Create a Web Form
		WWWForm form = new WWWForm();
		
		// Upload to a cgi script
		form.AddBinaryData("fileUpload",bytes,"ScreenShot.png","multipart/form-data");
		
		string url = "http://www.screenshots.example/UploadScreenshots.php";
		WWW w = new WWW(url, form);
		// The response is not checked. The coroutine ends when the request completes.
		yield return w; 
	}	
}
