/*
 * Builds a card from the SplitCard prefab, with fact and answer under separate FactRoot and
 * AnswerRoot children, then lays the factor digits out around the times symbol and sizes a backing
 * panel to fit. Each DoFrame runs FactBase only while the card is active. When the green answer
 * display ends (base code 3), the answer object is launched as MentalAmmunition toward the fact's
 * position and the answer panel is hidden. Later frames run only that object until it arrives,
 * when DoFrame returns 6. BrainWaves is updated on the other frames and follows the answer panel's
 * visibility.
 */
using UnityEngine;

public class Play_Fact_SplitCard
{
}

internal class FactSplitCard : FactBase
{
	// what DoFrame returns
	public enum CardState { STATE_CORRECT = 1, STATE_WRONG, STATE_FINISHED, STATE_CORRECT_DONE_DELAY, STATE_WRONG_DONE_DELAY, STATE_CORRECT_DONE };

	public GameObject factGameObject;
	public GameObject answerGameObject;
	public GameObject factPanel;
	public GameObject answerPanel;

	public FactSplitCard(int _timeser, int _timesee) : base(_timeser, _timesee)
	{
		_FactSplitCard();
	}

	public Transform GetFactTransform()
	{
		return factGameObject.transform;
	}
	
	public Transform GetAnswerTransform()
	{
		return answerGameObject.transform;
	}

	public bool GetIsActive()
	{
		return cardGameObject.active;
	}

	public void SetIsActive(bool isActive)
	{
		_SetIsActive(isActive);
	}

	public void Destroy()
	{
		_Destroy();
	}

	public override int DoFrame()
	{
		return _DoFrame_FactSplitCard();
	}

	public override void Reset()
	{
		_Reset_FactSplitCard();
	}

	public void SetAnswerPanelActive(bool _answerPanelActive)
	{
		_SetAnswerPanelActive(_answerPanelActive);
	}

	protected void _FactSplitCard()
	{
		cardGameObject = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Items/SplitCard"));
		factGameObject = cardGameObject.transform.FindChild("FactRoot").gameObject;
		answerGameObject = cardGameObject.transform.FindChild("AnswerRoot").gameObject;
		timesee1s = cardGameObject.transform.FindChild("FactRoot/Timesee1 (left)").gameObject;
		timesee10s = cardGameObject.transform.FindChild("FactRoot/Timesee2 (left)").gameObject;
		timeser1s = cardGameObject.transform.FindChild("FactRoot/Timeser1 (right)").gameObject;
		timeser10s = cardGameObject.transform.FindChild("FactRoot/Timeser2 (right)").gameObject;
		timesSymbol = cardGameObject.transform.FindChild("FactRoot/Times Symbol").gameObject;
		digit1s = cardGameObject.transform.FindChild("AnswerRoot/Answer1").gameObject;
		digit10s = cardGameObject.transform.FindChild("AnswerRoot/Answer2").gameObject;
		digit100s = cardGameObject.transform.FindChild("AnswerRoot/Answer3").gameObject;
		factPanel = cardGameObject.transform.FindChild("FactRoot/Panel").gameObject;
		answerPanel = cardGameObject.transform.FindChild("AnswerRoot/Panel").gameObject;
		answerPanelActive = true;
		mentalAmmoActive = false;
		brainWaves = new BrainWaves();
		AdjustLocalPosition();
		Reset();
	}

	protected void AdjustLocalPosition()
	{
		Vector3 localPosition;
		float y = 0.0f;
		// x walks outward from the centre: the timesee ones digit goes at 1.6 and the tens at 2.6,
		// both pulled 0.2 inward when the ones digit is 1 (1.4 and 2.4).
		float x = y + 0.6f;	// timesee
		x += 1.0f;
		if (iTimesee1s == 1) x -= 0.2f;
		localPosition = timesee1s.transform.localPosition;
		localPosition.x = x;
		localPosition.z = 0.05f;
		timesee1s.transform.localPosition = localPosition;

		x += 1.0f;
		if (iTimesee10s == 1) x -= 0.0f;
		localPosition = timesee10s.transform.localPosition;
		localPosition.x = x;
		localPosition.z = 0.04f;
		timesee10s.transform.localPosition = localPosition;

		x = y - 0.6f;	// timeser
		// Only a two-digit timeser (tens 1 to 9, not the blank 10) places a tens digit, so 12 puts
		// tens at -1.4 and ones at -2.4, while 7 puts its ones at -1.6.
		if ((iTimeser10s >= 1) && (iTimeser10s <= 9)) {
			x -= 1.0f;
			if (iTimeser10s == 1) x += 0.2f;
			localPosition = timeser10s.transform.localPosition;
			localPosition.x = x;
			localPosition.z = 0.03f;
			timeser10s.transform.localPosition = localPosition;
		}

		x -= 1.0f;
		if (iTimeser1s == 1) x += 0.0f;
		localPosition = timeser1s.transform.localPosition;
		localPosition.x = x;
		localPosition.z = 0.02f;
		timeser1s.transform.localPosition = localPosition;

		// The panel box starts at the times symbol and grows by a 0.5 box around each ones digit;
		// a tens digit counts only when its value is 1.
		Vector3 size = new Vector3(0.5f, 0.5f, 0.5f);
		Bounds bounds = new Bounds(timesSymbol.transform.localPosition, size);

		Bounds ts1 = new Bounds(timesee1s.transform.localPosition, size);
		bounds.Encapsulate(ts1);
		if (iTimesee10s == 1) {
			Bounds ts2 = new Bounds(timesee10s.transform.localPosition, size);
			bounds.Encapsulate(ts2);
		}

		Bounds tr1 = new Bounds(timeser1s.transform.localPosition, size);
		bounds.Encapsulate(tr1);
		if (iTimeser10s == 1) {
			Bounds tr2 = new Bounds(timeser10s.transform.localPosition, size);
			bounds.Encapsulate(tr2);
		}

		Vector3 newPos = bounds.center;
		newPos.z = newPos.z - 0.05f;
		factPanel.transform.localPosition = newPos;

		// Panel x scale is the box width plus 2, divided by 10: a width of 5.0 gives a scale of
		// 0.7.
		float xscale = (bounds.extents.x * 2.0f + 2.0f) / 10.0f;
		Vector3 panelSize = factPanel.transform.localScale;
		panelSize.x = xscale;
		factPanel.transform.localScale = panelSize;
	}

	protected void _Reset_FactSplitCard()
	{
		base.Reset();
	}

	protected int _DoFrame_FactSplitCard()
	{
		int result = 0;
		// While the ammunition flies, the base DoFrame is not called, so no input or timed display
		// is processed.
		if (mentalAmmoActive == false) {
			if (cardGameObject.active) {
				result = base.DoFrame();
			}
		} else {
			bool ammunitionWentHome = mentalAmmunition.DoFrame();
			if (ammunitionWentHome) {
				// Returning here also skips brainWaves.DoFrame for that frame.
				return 6;
			}
		}

		// Base code 3 is consumed to start the launch, so the caller sees 0 for that frame.
		if (result == 3) {
			mentalAmmoActive = true;
			mentalAmmunition = new MentalAmmunition(answerGameObject, factGameObject.transform.position, 0.5f);
			SetAnswerPanelActive(false);
			result = 0;
		}

		brainWaves.DoFrame();
		return result;
	}

	protected void _SetIsActive(bool isActive)
	{
		cardGameObject.SetActiveRecursively(isActive);
		// SetActiveRecursively turns the answer panel back on with everything else, so it is
		// hidden again if SetAnswerPanelActive(false) was called earlier.
		if (isActive && (answerPanelActive == false)) answerPanel.active = false;
		if (answerPanel.active) brainWaves.SetIsActive(true);
		else brainWaves.SetIsActive(false);
	}
	
	protected void _Destroy()
	{
		if (cardGameObject) GameObject.Destroy(cardGameObject);
		brainWaves.Destroy();
	}

	protected void _SetAnswerPanelActive(bool _answerPanelActive)
	{
		answerPanelActive = _answerPanelActive;
		// This only ever hides the panel; passing true just records the flag, and the panel
		// returns with the next SetIsActive(true).
		if (answerPanel.active && !answerPanelActive) answerPanel.active = false;
	}

	protected bool answerPanelActive;
	protected bool mentalAmmoActive;
	protected MentalAmmunition mentalAmmunition;
	protected BrainWaves brainWaves;
}
