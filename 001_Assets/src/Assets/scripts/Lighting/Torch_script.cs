using UnityEngine;

public class Torch_script : MonoBehaviour {

	private GameObject mainCamera;
	private int startIdx;
	private float uvAnimationTileX = 24.0f; //24 animation images in a row
	private float uvAnimationTileY = 1.0f; //1 animation image down a column
	private float framesPerSecond = 24.0f;

	protected GameObject lightGameObject;

	public void Awake () 
	{
		mainCamera = GameObject.Find("Main Camera");
		
		// A random start frame keeps torches from flickering in step; the int overload excludes
		// the max, giving 0 to 23.
		startIdx = Random.Range (0,((int)uvAnimationTileX*(int)uvAnimationTileY) );
		
		lightGameObject = transform.parent.FindChild("PointLight").gameObject;
	}
	public bool startedLightSound = false;
	
	public void Update () 
	{	
		
		if (GB.noUpdate)
			return;
		int index = (int)(Time.time * framesPerSecond)+startIdx;
       	  index = index % ((int)uvAnimationTileX*(int)uvAnimationTileY);

       	  // Size of every tile
       	  Vector3 size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
       	  
       	  // split into horizontal and vertical index
       	  int uIndex = index % (int)uvAnimationTileX;
       	  int vIndex = (int)( (float)index / uvAnimationTileX );

       	  // build offset
       	  // v coordinate is the bottom of the image in opengl so we need to invert.
       	  Vector2 offset = new Vector2 (uIndex * size.x, (1.0f - size.y) - vIndex * size.y);

		  renderer.material.SetTextureOffset    ("_MainTex", offset);
		  renderer.material.SetTextureScale     ("_MainTex", size);
		
		Vector3 diff = mainCamera.transform.position - transform.position;
		diff.x = 0.0f;
		diff.z = 0.0f;
		// The target keeps the torch's own height, so the torch turns only about the vertical axis
		// and stays upright.
		transform.LookAt(mainCamera.transform.position - diff);
		transform.Rotate(new Vector3(0,90.0f,0));
		
		// A ten percent chance per frame staggers loop starts between torches; the flag makes this
		// happen once.
		if (!startedLightSound && Random.value < 0.1f)
		{
			lightGameObject.audio.loop = true;
			lightGameObject.audio.Play();
			startedLightSound = true;
		}
	}
}
