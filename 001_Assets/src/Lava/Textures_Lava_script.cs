/*
 * Has no data of its own; Awake stores the instance in TL.T.
 */
using UnityEngine;

//-------------------------------------------------------------------------------

public class Textures_Lava_script : MonoBehaviour
{
	public	Textures_Lava_script()
	{
	}
	
	public void Awake()
	{
		TL.T = this;
	}

}
