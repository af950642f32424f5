/*
 * Animates the renderer's main texture by cycling through four assigned textures, one step every
 * sixteenth of a second, so a full loop takes about a quarter second.
 */
using UnityEngine;

public class EnergyBall_script : MonoBehaviour {

    public Texture energyBall0;
    public Texture energyBall1;
    public Texture energyBall2;
    public Texture energyBall3;
    protected float startFrameTime;
    protected int textureCounter;


    public void Awake()
    {
        startFrameTime = 0.0f;
        textureCounter = 0;
    }
	// Update is called once per frame
	public void Update () {
        if (GB.noUpdate) return;
        // The timer restarts from the current time rather than adding 1/16 s. After a slow frame
        // the animation therefore advances only one step and does not catch up.
        if (Time.time - startFrameTime > 1.0f/16.0f)
        {
            startFrameTime = Time.time;

            textureCounter++;
            if (textureCounter >= 4)
                textureCounter = 0;

            Renderer renderer = GetComponent<Renderer>();
            // Renderer.material gives this object its own material instance, so swapping the
            // texture does not change other objects that share the asset.
            Material material = renderer.material;

            switch (textureCounter)
            {
                case 0:
                    material.mainTexture = energyBall0;
                    break;
                case 1:
                    material.mainTexture = energyBall1;
                    break;
                case 2:
                    material.mainTexture = energyBall2;
                    break;
                case 3:
                    material.mainTexture = energyBall3;
                    break;
            }
        }
	
	}


}
