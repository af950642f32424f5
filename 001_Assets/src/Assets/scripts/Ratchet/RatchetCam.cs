/*
 * Turns the player between five fixed headings, at -120, -60, 0, 60 and 120 degrees from facing
 * -Z, using mouse X or the q and e keys. Input accumulates into an angle that picks a heading, and
 * the player's own angle accelerates toward it each frame, snapping and stopping on arrival. Init
 * must run before DoFrame, and only its first call reads the player's facing.
 */
using UnityEngine;

internal class RatchetCam
{
	// Input data
	protected bool firstTime;
	protected float currentInputAngle;
	protected float currentTargetAngle;
	protected int currentTargetIdx;
	protected float currentScratchAngle;
	protected float currentRotSpeed;
	protected bool takeInput;
	protected bool disabledRotation;
	
	public RatchetCam()
	{
		_RatchetCam();
	}
	
	public void Init(Scratch player)
	{
		_Init(player);
	}
	
	public void DoFrame(Scratch player, Whack dropBox, int activeGoober)
	{
		_DoFrame(player,dropBox, activeGoober);
	}
	
	/// <summary>
	/// GetCurrentIdx
	/// 
	/// Returns which index Scratch has rotated too.
	/// </summary>
	/// <returns>
	/// The current index.
	/// </returns>
	public int GetCurrentIdx()
	{
		return currentTargetIdx;
	}
	
	/// <summary>
	/// Lets us take player input or not.
	/// 
	/// _takeInput determines whether or not we take input.
	/// </summary>
	/// <param name="_takeInput">
	/// Whether or not we take input.
	/// </param>
	public void TakeInput(bool _takeInput)
	{
		takeInput = _takeInput;
	}
	
	protected void _RatchetCam()
	{
		firstTime = true;
	}
	
	protected void _Init(Scratch player)
	{
		if(firstTime)
		{
			currentInputAngle = GetCurrentAngleDiff(player);
			currentTargetAngle = ComputeCurrentTargetAngle();
			currentScratchAngle = currentInputAngle;
			currentTargetIdx = ComputeCurrentTargetIndex(currentTargetAngle);
			currentRotSpeed = 0.0f;
			takeInput = true;
		}
		firstTime = false;
		disabledRotation = false;
	}

	protected void _DoFrame(Scratch player, Whack dropBox, int activeGoober)
	{
		// An activeGoober of -1 unlocks rotation that was locked by arriving on the active index.
		if(activeGoober == -1) {
			disabledRotation = false;
		}
		
		float deltaMouse;
		if(!takeInput) {
			deltaMouse = 0.0f;
		}
		else {
			deltaMouse = Input.GetAxis("Mouse X");
		}
		float deltaInput = deltaMouse * dropBox.ratchetSpeed;
		// q and e replace the mouse delta with a full 60-degree step.
		if(Input.GetKeyDown("q") && takeInput) {
			deltaInput = -60.0f;
		}
		if(Input.GetKeyDown("e") && takeInput) {
			deltaInput = 60.0f;
		}
		if(disabledRotation)
			deltaInput = 0.0f;
		currentInputAngle += deltaInput;
		if(currentInputAngle < -120.0f)
			currentInputAngle = -120.0f;
		if(currentInputAngle > 120.0f)
			currentInputAngle = 120.0f;
		
		currentTargetAngle = ComputeCurrentTargetAngle();
		currentTargetIdx = ComputeCurrentTargetIndex(currentTargetAngle);
		
		// When already on target the sign is -1, so the angle steps just below the target and is
		// snapped back, keeping it at rest.
		float signRotation = (currentTargetAngle > currentScratchAngle) ? 1 : -1;
		// Speed grows by turnRate times deltaTime each frame, but it is added to the angle per
		// frame unscaled; a reversal decelerates before turning back.
		currentRotSpeed += dropBox.turnRate * Time.deltaTime * signRotation;
		
		
		currentScratchAngle += currentRotSpeed;
		if(((currentRotSpeed > 0.0f) && (currentScratchAngle >= currentTargetAngle))
				  ||
		   ((currentRotSpeed < 0.0f) && (currentScratchAngle <= currentTargetAngle))) {
			currentScratchAngle = currentTargetAngle;
			currentRotSpeed = 0.0f;
			if(currentTargetIdx == activeGoober)
				disabledRotation = true;
		}
		
		SetPlayerRotation(player, currentScratchAngle);

	}
	
	/// <summary>
	/// Signed angle between the player's forward and -Z, with the sign taken from the cross
	/// product's y. This matches SetPlayerRotation, where angle 0 gives yaw 180, facing -Z.
	/// </summary>
	protected float GetCurrentAngleDiff(Scratch player)
	{
		Quaternion rotation = player.GetRotation();
		Vector3 vec1 = rotation * Vector3.forward;
		Vector3 vec2 = new Vector3(0.0f,0.0f,-1.0f);
		Vector3 cross = Vector3.Cross(vec1,vec2);
		
		bool isPositive = (cross.y > 0.0f);
		float baseAngle = Vector3.Angle(vec1, vec2);
		
		return (isPositive) ? -baseAngle : baseAngle;
	}
	
	protected void SetPlayerRotation(Scratch player, float angle) {
		if(angle < -120.0f) {
			angle = -120.0f;
		}
		if(angle > 120.0f) {
			angle = 120.0f;
		}
		
		player.SetRotation(Quaternion.Euler(0.0f, 180.0f + angle, 0.0f));
	}
	
	/// <summary>
	/// Rounds to the nearest heading with bounds at ±30 and ±90; e.g. input 45 gives 60 and index
	/// 3, and input -100 gives -120 and index 0.
	/// </summary>
	protected float ComputeCurrentTargetAngle() {
		if(currentInputAngle < -90.0f) {
			return -120.0f;
		}
		if(currentInputAngle < -30.0f) {
			return -60.0f;
		}
		if(currentInputAngle > 90.0f) {
			return 120.0f;
		}
		if(currentInputAngle > 30.0f) {
			return 60.0f;
		}
		return 0.0f;
	}
	
	/// <summary>
	/// Exact float comparison matches because the angle always comes from
	/// ComputeCurrentTargetAngle's five literals.
	/// </summary>
	protected int ComputeCurrentTargetIndex(float currentTargetAngle) {
		if(currentTargetAngle == -120.0f) {
			return 0;
		}
		if(currentTargetAngle == -60.0f) {
			return 1;
		}
		if(currentTargetAngle == 0.0f) {
			return 2;
		}
		if(currentTargetAngle == 60.0f) {
			return 3;
		}
		if(currentTargetAngle == 120.0f) {
			return 4;
		}
		return 0;
	}
}
