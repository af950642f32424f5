using UnityEngine;

/// <summary>
/// The little spherebot from the Lab and Boss Hallway in OEL. Floats around the player.
/// </summary>
public class LightBotBehaviour : MonoBehaviour
{
	/// <summary> Distance above the player it's trying to stay. </summary>
	public float hoverHeight;
	/// <summary> (Upward):Distance slope </summary>
	public float liftForce;
	/// <summary> Straightens out to keep from overshooting. </summary>
	public float liftDamping;

	/// <summary> If this is false, he only hovers and turns without following the player. </summary>
	public bool following;

	/// <summary> Prefer this distance from player. </summary>
	public float followDistance;

	public float followForce;

	public float followDamping;

	/// <summary> Length of range-finders. </summary>
	public float whiskerLength;

	/// <summary> Whisker-to-torque transfer factor </summary>
	public float whiskerForce;

	/// <summary> He turns to face in this direction. </summary>
	public float steeringTorque;

	/// <summary> Prevents him from turning around too quick. </summary>
	public float steerDamping;

	/// <summary> Looks at a point in front of the player's direction of facing, not neccesarily at the player himself. "Head Tracking." </summary>
	public float lookAhead;

	/// <summary> The real target level that he wants to go to. </summary>
	public float targetHeight;

	/// <summary> Ray-casting whiskers that stay away from the lab walls. </summary>
	private Vector3[] whiskers;

	/// <summary> Used to strip off the upward component from vectors. </summary>
	private Vector3 xz = Vector3.right + Vector3.forward;

	/// <summary> Initializes the <see cref="LightBotBehaviour"/> class. </summary>
	void Start()
	{
		this.following = true;

		// Range-finders rotated to produce a good 3-dimensional "feel."
		this.whiskers = new Vector3[] {
			Vector3.right + Vector3.up + Vector3.forward,
			Vector3.right + Vector3.up - Vector3.forward,
			Vector3.right - Vector3.up + Vector3.forward,
			Vector3.right - Vector3.up - Vector3.forward,
			-Vector3.right + Vector3.up + Vector3.forward,
			-Vector3.right + Vector3.up - Vector3.forward,
			-Vector3.right - Vector3.up + Vector3.forward,
			-Vector3.right - Vector3.up - Vector3.forward
		};
	}

	/// <summary> Ray-casting whiskers that stay away from the lab walls. </summary>
	/// <returns> Resultant "antivector." </returns>
	private Vector3 Whiskering()
	{
		Vector3 result = Vector3.zero;

		RaycastHit info;
		foreach (Vector3 v in this.whiskers)
		{
			if (Physics.Raycast(this.transform.position, v, out info, this.whiskerLength))
			{
				// info.distance - whiskerLength is zero at the tip and more negative closer in, so
				// the push points away from the wall and grows as it nears. With length 2 and a
				// hit at 0.5, the factor is -1.5. Whiskers are world-space and of length √3, which
				// scales the force too.
				result += v * this.whiskerForce * (info.distance - this.whiskerLength);
			}
		}

		return result;
	}

	/// <summary> Only one of these things in the game, so why not, this looks cooler and he behaves more predictably. </summary>
	private void FixedUpdate()
	{
		Vector3 force = Vector3.zero;

		Vector3 target = G.player.GetPosition();

		float diff = this.transform.position.y - target.y;
		// Positive when the bot is below its hover height, giving upward lift.
		float vert = this.hoverHeight - diff;

		// Maintain a hover height above the player.
		force = -Physics.gravity +
			Vector3.up * (
				vert * this.liftForce
				- rigidbody.velocity.y * this.liftDamping);

		Vector3 hover = Vector3.zero;
		if (this.following)
		{
			// Prefer to maintain a distance away from the player.
			Vector3 sep = Vector3.Scale(target - this.transform.position, xz);
			float dist = sep.magnitude;
			Vector3 dir = sep / dist;
			// Positive when farther than followDistance, pulling the bot toward the player.
			// Negative pushes it away.
			float change = dist - this.followDistance;

			// Damping goes: find the velocity along the direction between player and bot, and oppose that.
			hover = dir * this.followForce * change - Vector3.Project(rigidbody.velocity, dir) * this.followDamping;
		}
		Vector3 avoid = this.Whiskering();

		rigidbody.AddForce(force + hover + avoid);

		// Steering
		Transform playerPos = G.player.GetTransform();
		// TransformDirection gives a direction, not a point, so the bot turns to match the
		// player's facing. After normalizing, only the sign of lookAhead matters.
		Vector3 lookTarget = playerPos.TransformDirection(Vector3.forward * this.lookAhead);

		Vector3 directionFacing = lookTarget.normalized;
		Vector3 forwardFacing = Vector3.Scale(this.transform.forward, xz).normalized;

		Vector3 cross = Vector3.Cross(forwardFacing, directionFacing);

		// Turn left or right.
		Vector3 torque =
			Vector3.up * Mathf.Sign(cross.y) * ((1 - Vector3.Dot(directionFacing, forwardFacing)) * this.steeringTorque * 0.5f)
			// Damping.
			- rigidbody.angularVelocity * this.steerDamping;

		rigidbody.AddTorque(torque);
	}
}
