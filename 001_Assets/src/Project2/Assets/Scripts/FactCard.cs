/*
 * Builds a fact card from the Card prefab, binds FactBase's factor and answer digit slots to its
 * named children, and resets it so input starts. SetTransform places the card from another
 * transform and Destroy removes the instance; DoFrame and Reset add nothing to FactBase.
 */
using UnityEngine;

public class Play_Fact_Card
{
}

internal class FactCard : FactBase
{
	public FactCard(int _timeser, int _timesee) : base(_timeser, _timesee)
	{
		_FactCard();
	}

	public void SetTransform(Transform transform)
	{
		_SetTransform(transform);
	}
	
	public void Destroy()
	{
		_Destroy();
	}

	public override int DoFrame()
	{
		return _DoFrame_FactCard();
	}

	public override void Reset()
	{
		_Reset_FactCard();
	}
		
	protected void _FactCard()
	{
		cardGameObject = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Items/Card"));
		if (cardGameObject == null) Debug.Log("cardGameObject null");
		timesee1s = cardGameObject.transform.FindChild("Timesee1 (top)").gameObject;
		timesee10s = cardGameObject.transform.FindChild("Timesee2 (top)").gameObject;
		timeser1s = cardGameObject.transform.FindChild("Timeser1 (bottom)").gameObject;
		timeser10s = cardGameObject.transform.FindChild("Timeser2 (bottom)").gameObject;
		digit1s = cardGameObject.transform.FindChild("Answer1").gameObject;
		digit10s = cardGameObject.transform.FindChild("Answer2").gameObject;
		digit100s = cardGameObject.transform.FindChild("Answer3").gameObject;
		// Reset is virtual, so this call passes through the override into FactBase._Reset, which
		// now has digit objects to draw.
		Reset();
	}

	protected void _Reset_FactCard()
	{
		base.Reset();
	}

	protected int _DoFrame_FactCard()
	{
		int result = base.DoFrame();
		return result;
	}

	protected void _SetTransform(Transform transform)
	{
		// The given transform's world position and rotation become the card's local values, so
		// they match the world pose only when the card has no parent.
		cardGameObject.transform.localPosition = transform.position;
		cardGameObject.transform.localRotation = transform.rotation;
		cardGameObject.transform.localScale = transform.localScale;
	}

	protected void _Destroy()
	{
		if (cardGameObject) GameObject.Destroy(cardGameObject);
	}
}
