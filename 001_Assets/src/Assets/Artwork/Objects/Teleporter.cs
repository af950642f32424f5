/*
 * Animates a teleporter in stages from Update. After startDelay it plays the "unlock" clip once,
 * then raises teleporterTop by offset over two seconds while scaling beamEffect.height by the same
 * eased fraction of fullHeight, and then bobs the top indefinitely.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour {
	public GameObject teleporterTop;
	public float startDelay;
	public Vector3 offset;
	public bool topIsRaising;
	public Transporter beamEffect;
	
	protected float startTime;
	protected float startAnimationTime;
	protected bool alreadyUnlocked;
	
	protected Vector3 startPos;
	protected Vector3 endPos;
	protected float startTopTime;
	protected float startHoverTime;
	
	// Use this for initialization
	public void Start () {
		startTime = Time.time;
		startAnimationTime = startTime + startDelay;
		
		if(teleporterTop == null) {
			TAError.SLog("teleporterTop == null");
		}
		startPos = teleporterTop.transform.localPosition;
		startTopTime = 0.0f;
		startHoverTime = -1.0f;
		
		if(animation == null) {
			TAError.SLog("animation == null");
		}
		// Set to run once from half a second in, then stopped so that Update starts it.
		animation["unlock"].wrapMode = WrapMode.Once;
		animation["unlock"].time = 0.5f;
		alreadyUnlocked = false;
		animation.Stop();
		topIsRaising = false;
	}

	// Update is called once per frame
	public void Update () {
		if(Time.time > startAnimationTime) {
			if(!alreadyUnlocked) {
				// Restart animation
				alreadyUnlocked = true;
				animation.Play("unlock");
			}
			else if(!animation.isPlaying) {
				topIsRaising = true;
				
				// Zero means the rise has not begun; the first frame after the clip ends records
				// the start.
				if(startTopTime == 0.0f) {
					startTopTime = Time.time;
				}
				Vector3 maxPos = startPos + offset;
				
				float riseTime = 2.0f;
				
				float percentage = (Time.time - startTopTime) / riseTime;
				if(percentage < 0.0f) {percentage = 0.0f;}
				if(percentage > 1.0f) {percentage = 1.0f;}
				
				float overshootPercent = 0.0f;
				// Carry on until we've finished overshooting
				if(Time.time < startTopTime + riseTime * (1.0f + riseTime * overshootPercent)) {
					float adjustedPerccentage = MotionFunction(percentage, overshootPercent);
					teleporterTop.transform.localPosition = Vector3.Lerp(startPos, maxPos, adjustedPerccentage);
					beamEffect.height = adjustedPerccentage * beamEffect.fullHeight;
				}
				else {
					float singleOscillationTime = 3.0f;
					float amplitude = 0.1f;
					
					// Minus one means hovering has not begun. Backdating by a quarter period puts
					// the sine at its peak, so sin - 1 starts at 0 where the rise ended, then dips
					// to -2 × 0.1 = -0.2 and back every 3 seconds.
					if(startHoverTime == -1.0f) {
						startHoverTime = Time.time - (singleOscillationTime / 4.0f);
						endPos = teleporterTop.transform.localPosition;
					}
					float timeSinceLastLaunchStart = (Time.time - startHoverTime);
					timeSinceLastLaunchStart = Remainder(timeSinceLastLaunchStart / singleOscillationTime);
					float oscillationPercentage = Mathf.Sin(timeSinceLastLaunchStart * Mathf.PI * 2) - 1.0f;
					
					teleporterTop.transform.localPosition = endPos + new Vector3(0.0f, oscillationPercentage*amplitude, 0.0f);
				}
			}
		}
	}
	
	protected float Remainder(float f)
	{
		// Truncation toward zero leaves the fraction, e.g. 2.7 gives 0.7; the input here is never
		// negative.
		int i = (int)f;
		float f2 = i;
		return f - f2;
	}
	
	protected float MotionFunction(float x, float delayRatio) {
		return TAUtils.AcceleratedMotion(x, 0.4f);
	}
}
