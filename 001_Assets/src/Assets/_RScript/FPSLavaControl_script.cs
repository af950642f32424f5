using UnityEngine;

public class FPSLavaControl_script : FPSBasketControl_script //subclass script >
{
	//program specific instance variables can go here
	protected static GameObject dirt;
	protected static GameObject blocks;

	
	protected float farClipPlaneMin;
	protected float farClipPlaneMax;
	public static float totalFarClipPlane;
	public static float totalModifyCounts;
	
	public void Awake ()
	{
		//how and when to change performance
		farClipPlaneMin = 50f;
		farClipPlaneMax = 100f;
		
		totalFarClipPlane = 0f;
		totalModifyCounts = 1f;
		
		//so the this script can override the FPSControl base comonents
		FPSControl_script.basketSpecificFPSControlScript = this;
		
		//how often
		FPSControl_script.delayInSecondsForNextPossibleLevelChange = 0f;
		
		//initial conditions
		Camera.main.farClipPlane = farClipPlaneMax;
		
		
		
		CharacterShadow.shadowDistanceCutoff = 0.9f;
	}
	
	
	
	
	/**
	 * This function trades flame emission and render distance against frame rate
	 * the basketSpecificFPSControlScript has to override this bacause effects vary between procedures 
	 */
	public override bool ModifyFPSStrategyLevel (bool increase)
	{
		// Each call moves one step. When performance rises, emission goes up first and then the
		// far clip plane, up to 100. When it falls, the far clip plane drops first, down to 50,
		// then emission drops to floors of 10 and 20.
		bool changed = false;
		
		//if performance increases
		if (increase)
		{
			//first prefer to increase detail
			if ((FlameThrower_Lava_script.minEmission < FlameThrower_Lava_script.minEmissionCap) ||
			    (FlameThrower_Lava_script.maxEmission < FlameThrower_Lava_script.maxEmissionCap) )
			{
				// Both are raised together even when only one is below its cap, then clamped back.
				// Example: with min at its cap and max below, min overshoots by 1 and is reset.
				FlameThrower_Lava_script.minEmission ++;
				FlameThrower_Lava_script.maxEmission ++;
				
				if (FlameThrower_Lava_script.minEmission > FlameThrower_Lava_script.minEmissionCap)
					FlameThrower_Lava_script.minEmission = FlameThrower_Lava_script.minEmissionCap;
				if (FlameThrower_Lava_script.maxEmission > FlameThrower_Lava_script.maxEmissionCap)
					FlameThrower_Lava_script.maxEmission = FlameThrower_Lava_script.maxEmissionCap;
			}
			
			//then render distance
			else if (Camera.main.farClipPlane < farClipPlaneMax) Camera.main.farClipPlane += 1f;
		}
		else
		{//if performance decreases
			//first reduce render distance
			if (Camera.main.farClipPlane > farClipPlaneMin) 
				Camera.main.farClipPlane -= 1f;
			
			//then reduce emiter settings
			else if (	(FlameThrower_Lava_script.minEmission > 10) ||
				     	(FlameThrower_Lava_script.maxEmission > 20) ) 
			{
				// Both are lowered together, then clamped to the floors of 10 and 20.
				FlameThrower_Lava_script.minEmission --;
				FlameThrower_Lava_script.maxEmission --;
				
				if (FlameThrower_Lava_script.minEmission < 10) FlameThrower_Lava_script.minEmission = 10;
				if (FlameThrower_Lava_script.maxEmission < 20) FlameThrower_Lava_script.maxEmission = 20;
			}
		}
		
		
		totalModifyCounts ++;
		// Running sum of the far clip distance after each call, alongside its call count.
		totalFarClipPlane += Camera.main.farClipPlane;
		
		return changed;
	}

}
