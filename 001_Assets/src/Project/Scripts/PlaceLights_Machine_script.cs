/*
 * Adds point lights to the scene objects named Ceiling0, Ceiling1 and so on, and to markers named
 * Chopper0, Chopper1 and so on. It also clones the object named Chopper at each marker's position
 * and rotation and keeps the clones in the shared choppers array. Every scan stops at the first
 * missing index, so numbering must run unbroken from 0.
 */
using UnityEngine;

public class PlaceLights_Machine_script : MonoBehaviour
{
	public static GameObject[] choppers;

	public static void SynchronousAwake()
	{
		GameObject choppersTemplate = GameObject.Find("Chopper");
		choppersTemplate.SetActiveRecursively(false);

		int i=0;
		while(true)
		{
			GameObject demo_thingo = GameObject.Find("Ceiling"+i);
			if (demo_thingo == null)
				break;
			i++;
			Light demo_comp = (Light)demo_thingo.AddComponent(typeof(Light));
			SetupLight(demo_comp);
		}

		int numChoppers=0;
		while(true)
		{
			GameObject tmp = GameObject.Find("Chopper"+numChoppers);
			if (tmp == null)
				break;
			numChoppers++;
		}
		// Counting first sizes the array so that marker index i fills choppers[i] in the loop
		// below.
		choppers = new GameObject[numChoppers];

		i=0;
		while(true)
		{
			GameObject tmp = GameObject.Find("Chopper"+i);
			if (tmp == null)
				break;
			GameObject res = (GameObject)GameObject.Instantiate(choppersTemplate, tmp.transform.position, tmp.transform.rotation);
			choppers[i]=res;
			Light lightComp = (Light)tmp.GetComponent(typeof(Light));
			if (lightComp == null)
			{
				lightComp = (Light)tmp.AddComponent(typeof(Light));
			}
			if (lightComp != null)
			{
				SetupLight(lightComp);
			}
			i++;
		}
	}

	/// <summary>
	/// Overrides every setting listed here, on both newly added lights and lights a marker already
	/// had.
	/// </summary>
	protected static void SetupLight(Light light)
	{
		light.type = LightType.Point;
		light.color = new Color(1,1,1,1);
		light.attenuate = true;
		light.range = 30;
		light.renderMode=LightRenderMode.ForceVertex;
		light.cullingMask = 256;
	}
}
