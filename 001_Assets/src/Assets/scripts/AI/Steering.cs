/*
 * Static helpers for steering through a corner: geometry relating the heading change in degrees to
 * the arc fitted inside it, and constant-force physics linking mass, force, speed, radius and
 * braking distance.
 */
using UnityEngine;

	///
	/// A collection of functions for calculating steering values for
	/// vehicles.
	///

public class Steering
{

	public Steering()
	{
	}
	
	public static float CornerAngle(Vector3 a, Vector3 corner, Vector3 b)
	{
		Vector3 oneLeg = a - corner;
		Vector3 otherLeg = b - corner;
		
		return Vector3.Angle(oneLeg, otherLeg);
	}
	
	/// <summary>
	/// The inner angle is 180 - turnAngle; returns s/(1-s) with s = sin(half that), the radius
	/// whose arc passes one unit from the corner; turnAngle 90 gives about 2.41.
	/// </summary>
	public static float TurnCircleRadius(float turnAngle)
	{
		float halfAngle = 180.0f - turnAngle;
		float tmp = Mathf.Sin(Mathf.Deg2Rad * halfAngle * 0.5f);
		
		return tmp / (1 - tmp);
	}
	
	/// <summary>
	/// Distance along each leg from the corner to where the arc touches it.
	/// </summary>
	public static float TurnStartDistance(float turnAngle, float circRadius)
	{
		float halfAngle = 180.0f - turnAngle;
		float tmp = Mathf.Deg2Rad * halfAngle * 0.5f;
		
		return circRadius / Mathf.Tan (tmp);
	}
	
	public static float TurnRadiusAtDistance(float turnAngle, float distance)
	{
		float halfAngle = 180.0f - turnAngle;
		float tmp = Mathf.Deg2Rad * halfAngle * 0.5f;
		
		return Mathf.Tan (tmp) * distance;
	}
	
	public static float TurnCentreCornerDist(float turnAngle, float circRadius)
	{
		float halfAngle = 180.0f - turnAngle;
		float tmp = Mathf.Deg2Rad * halfAngle * 0.5f;
		
		return circRadius / Mathf.Sin (tmp);
	}
	
	/// <summary>
	/// TurnCentreCornerDist minus the radius: the gap between the corner and the arc.
	/// </summary>
	public static float CornerCut(float turnAngle, float radius)
	{
		float halfAngle = 180.0f - turnAngle;
		float tmp = Mathf.Sin (Mathf.Deg2Rad * halfAngle * 0.5f);
		
		return (radius / tmp) - radius;
	}

	public static float CentripetalForce(float mass, float velocity, float radius)
	{
		return ((velocity * velocity) * mass) / radius;
	}
	
	public static float ApproachVelocity(float mass, float force, float radius)
	{
		return Mathf.Sqrt ((force * radius) / mass);
	}
	
	public static float MinTurnRadius(float mass, float centForce, float velocity)
	{
		return (mass * velocity * velocity) / centForce;
	}
	
	/// <summary>
	/// Mass 1000, force 5000, speeds 20 to 10: (100 - 400) / -10 = 30.
	/// </summary>
	public static float BrakingDistance(float mass, float brakeForce, float startVel, float endVel)
	{
		float acc = (-brakeForce) / mass;
		
		return ((endVel * endVel) - (startVel * startVel)) / (2 * acc);
	}
	
	public static float StoppingDistance(float mass, float brakeForce, float speed)
	{
		float acc = brakeForce / mass;
		
		return speed * speed / (2 * acc);
	}
	
}
