/*
 * Benchmarks rendering by growing a pile of planes in 17 steps and averaging the frame rate over
 * 10 frames at each step into fpsList. Update alternates between one frame that adds planes and
 * ten frames that measure. After the last step it destroys the root and sets the shared done flag,
 * which Start sets at once when hardware testing is off.
 */
using UnityEngine;

public class HardwareTest_script : MonoBehaviour {
	protected const int numTrials = 17;
	protected GameObject Root;
	protected int[] trialSize = new int[] {1,2,4,6,8,10,12,14,16,18,20,25,30,35,40,45,50};
	public static int[] fpsList = new int[numTrials]; 
	protected int step;
	protected int mode;
	protected int count;
	protected float acc;
	public static bool doneWithHardwareTest = false;

	public void Start () {
		Root = new GameObject();
		if (!GB.testHardware) doneWithHardwareTest = true;
	}
	
	// Update is called once per frame
	public void Update () {
		if (!doneWithHardwareTest) {
			if (mode == 0) {
				if (step == 0) AddNK(trialSize[0]);
				else AddNK(trialSize[step] - trialSize[step-1]);
				mode = 1;
				count = 0;
				acc = 0f;
			}
			else {
				acc += (1f / Time.smoothDeltaTime);
				count++;
				if (count >= 10) {
					fpsList[step] = (int)(acc / 10.0f);

					step++;
					mode = 0;
					if (step >= numTrials) {
						doneWithHardwareTest = true;
						Destroy(Root);
					}
				}
			}
		}
	}
	
	protected void AddNK(int numK) 
	{
		for (int i = 0; i < numK; i++) Add1K();
	}
	
	protected void Add1K() 
	{
		// One batch is five planes, not a thousand.
		for (int i = 0; i < 5; i++) {
			GameObject go = GameObject.CreatePrimitive(PrimitiveType.Plane);
			go.transform.parent = Root.transform;
			go.transform.Translate(0f, 0f, 10f);
			go.transform.Rotate(-90f, 0f, 0f);
		}	
	}
}
