using UnityEngine;

// the scene controller of Machine basket 5, the final battle with the robot
public class GB_Machine_Final_script : MonoBehaviour
{
	// 0 waiting for scratch, 1 wake the robot, 2 countdown, 3 battle starts, 4 battle,
	// 5 robot beaten (RobotAI_Final_Machine_script), 6 results, 7 done
	public static int finalMode = 0;
}
