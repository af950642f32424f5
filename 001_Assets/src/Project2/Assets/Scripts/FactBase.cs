/*
 * Drives one multiplication flash card: it splits the two factors into digits, reads number-row
 * and keypad keys each frame into a TAAnswer, and draws factors and answer by sliding each digit
 * object's texture to one cell of a strip. Subclasses assign the digit GameObjects and then call
 * Reset, which turns on input; DoFrame must then run every frame. DoFrame returns 1 or 2 once the
 * typed answer is complete and right or wrong. After DisplayCorrectAnswerGreen or
 * DisplayWrongAnswerRed, it returns 3, 4 or 5 when that display's duration runs out, with
 * currentColor, acceptInput and endTime carrying the state between calls.
 */
using UnityEngine;
					
internal class FactBase
{
	public GameObject cardGameObject;
	public GameObject timesee1s;
	public GameObject timesee10s;
	public GameObject timeser1s;
	public GameObject timeser10s;
	public GameObject timesSymbol;
	public GameObject digit1s;
	public GameObject digit10s;
	public GameObject digit100s;

	public FactBase(int _timeser, int _timesee)
	{
		_FactBase(_timeser, _timesee);
	}

	public void DisplayCorrectAnswerGreen(float duration)
	{
		_DisplayCorrectAnswerGreen(duration, false);
	}

	public void DisplayCorrectAnswerGreen(float duration, bool _correctingWrongAnswer)
	{
		_DisplayCorrectAnswerGreen(duration, _correctingWrongAnswer);
	}

	public void DisplayWrongAnswerRed(float duration)
	{
		_DisplayWrongAnswerRed(duration);
	}

	public virtual int DoFrame()
	{
		return _DoFrame();
	}

	public virtual void Reset()
	{
		_Reset();
	}

	protected void _FactBase(int _timeser, int _timesee)
	{
		timeser = _timeser;
		timesee = _timesee;
		iTimeser1s = timeser % 10;
		iTimeser10s = timeser / 10;
		iTimesee1s = timesee % 10;
		iTimesee10s = timesee / 10;
		// A one-digit factor gets a tens value of 10, which indexes the blank cell of
		// offsetPercentage, so 7 shows as a blank tens digit and a 7, while 12 shows 1 and 2.
		if (iTimeser10s == 0) iTimeser10s = 10;
		if (iTimesee10s == 0) iTimesee10s = 10;
		correctAnswer = timeser * timesee;
		taAnswer = new TAAnswer(correctAnswer);
		acceptInput = false;
		correctingWrongAnswer = false;
	}

	protected void _Reset()
	{
		acceptInput = true;
		enableCursor = true;
		correctingWrongAnswer = false;
		taAnswer.Reset();
		currentColor = 0;
		// An endTime of -1 means no timed colour display is pending; DoFrame only checks the clock
		// while it is above -1.
		endTime = -1.0f;
		DisplayDigit(iTimesee1s, timesee1s, 0);
		DisplayDigit(iTimesee10s, timesee10s, 0);
		DisplayDigit(iTimeser1s, timeser1s, 0);
		DisplayDigit(iTimeser10s, timeser10s, 0);
	}

	protected int _DoFrame()
	{
		int ret = 0;
		blinkState = false;

		if (enableCursor) {
			// The cursor toggles every half second: Time.time 1.3 gives 2 (even, blank) and 1.6
			// gives 3 (odd, blink cell).
			int idx = (int)(Time.time * 2);
			if ((idx % 2) > 0) blinkState = true;
		}

		int input = -1;
		// When several keys go down in the same frame, the last check wins; backspace and delete
		// map to 10, which TAAnswer treats as erase.
		if (acceptInput) {
			if (TAInput.GetKeyDown("1")) {
				input = 1;
			}
			if (TAInput.GetKeyDown("2")) {
				input = 2;
			}
			if (TAInput.GetKeyDown("3")) {
				input = 3;
			}
			if (TAInput.GetKeyDown("4")) {
				input = 4;
			}
			if (TAInput.GetKeyDown("5")) {
				input = 5;
			}
			if (TAInput.GetKeyDown("6")) {
				input = 6;
			}
			if (TAInput.GetKeyDown("7")) {
				input = 7;
			}
			if (TAInput.GetKeyDown("8")) {
				input = 8;
			}
			if (TAInput.GetKeyDown("9")) {
				input = 9;
			}
			if (TAInput.GetKeyDown("0")) {
				input = 0;
			}
			if (TAInput.GetKeyDown("[1]")) {
				input = 1;
			}
			if (TAInput.GetKeyDown("[2]")) {
				input = 2;
			}
			if (TAInput.GetKeyDown("[3]")) {
				input = 3;
			}
			if (TAInput.GetKeyDown("[4]")) {
				input = 4;
			}
			if (TAInput.GetKeyDown("[5]")) {
				input = 5;
			}
			if (TAInput.GetKeyDown("[6]")) {
				input = 6;
			}
			if (TAInput.GetKeyDown("[7]")) {
				input = 7;
			}
			if (TAInput.GetKeyDown("[8]")) {
				input = 8;
			}
			if (TAInput.GetKeyDown("[9]")) {
				input = 9;
			}
			if (TAInput.GetKeyDown("[0]")) {
				input = 0;
			}
			if (TAInput.GetKeyDown("backspace")) {
				input = 10;
			}
			if (TAInput.GetKeyDown("delete")) {
				input = 10;
			}
		}
		if (input != -1) {
			int result = taAnswer.AddDigit(input);
			if (result == 1) {
				ret = 1;
			}
			if (result == 2) {
				ret = 2;
			}
			// A complete answer, right or wrong, locks input and hides the cursor until the next
			// Reset.
			if (ret > 0) {
				acceptInput = false;
				enableCursor = false;
			}
		}

		DisplayDigits(currentColor);

		// 3 means a green display ended and 4 a red one; 5 replaces 3 when the green display was
		// correcting a wrong answer, and the flag is cleared so 5 is reported once.
		if (endTime > -1.0f) {
			if (Time.time >= endTime) {
				if (currentColor == 1) ret = 3;
				if (currentColor == 2) ret = 4;
				if ((currentColor == 1) && correctingWrongAnswer) {
					ret = 5;
					correctingWrongAnswer = false;
				}
				endTime = -1.0f;
			}
		}

		return ret;
	}

	protected void _DisplayCorrectAnswerGreen(float duration, bool _correctingWrongAnswer)
	{
		correctingWrongAnswer = _correctingWrongAnswer;
		acceptInput = false;
		enableCursor = false;
		currentColor = 1;
		taAnswer.Reset();
		// Writes correctAnswer into taAnswer digit by digit so DisplayDigits shows it: 144 feeds
		// 1, 4, 4 and 40 feeds 4, 0, while started forces a tens digit for 100 to 109, so 105
		// feeds 1, 0, 5.
		int ans = correctAnswer;
		bool started = false;
		if (ans >= 100) {
			taAnswer.AddDigit(1);
			ans -= 100;
			started = true;
		}
		if ((ans >= 10) || started == true) {
			int digit = (int)(ans / 10);
			taAnswer.AddDigit(digit);
			ans = (int)(ans % 10);
		}
		taAnswer.AddDigit(ans);
		endTime = Time.time + duration;
	}

	protected void _DisplayWrongAnswerRed(float duration)
	{
		acceptInput = false;
		enableCursor = false;
		currentColor = 2;
		endTime = Time.time + duration;
	}

	protected void DisplayDigit(int idx, GameObject digit, int color)
	{
		if (digit == null) return;
		digit.renderer.material.mainTextureScale = new Vector2(0.0833333361f, 0.98f);
		digit.renderer.material.mainTextureOffset = new Vector2(offsetPercentage[(int)idx], 0.01f);
		if (color == 0) digit.renderer.material.mainTexture = G.A.answerBlue;
		if (color == 1) digit.renderer.material.mainTexture = G.A.answerGreen;
		if (color == 2) digit.renderer.material.mainTexture = G.A.answerRed;
	}

	protected void DisplayDigits(int color)
	{
		int[] digits = taAnswer.GetCurrentDigits();
		int idx = taAnswer.GetCurrentIndex();
		// GetCurrentDigits hands back TAAnswer's own array, so this puts blank (10) or the blink
		// cell (11) into the slot under the cursor, which AddDigit overwrites when the next digit
		// arrives; idx 3 means the answer is full and no cursor is drawn.
		if ((idx >= 0) && (idx <= 2)) {
			digits[idx] = 10;
			if (blinkState) digits[idx] = 11;
		}
		DisplayDigit(digits[0], digit100s, color);
		DisplayDigit(digits[1], digit10s, color);
		DisplayDigit(digits[2], digit1s, color);
	}

	protected int timeser;
	protected int timesee;
	protected int iTimesee1s;
	protected int iTimesee10s;
	protected int iTimeser1s;
	protected int iTimeser10s;
	protected int correctAnswer;
	protected TAAnswer taAnswer;
	protected bool acceptInput;
	protected bool enableCursor;
	protected bool blinkState;
	protected int currentColor;
	protected float endTime;
	protected bool correctingWrongAnswer;

	/// <summary>
	/// Horizontal texture offsets indexed by displayed value; the 0.0833 horizontal scale in
	/// DisplayDigit shows one twelfth-wide cell at each offset.
	/// </summary>
	protected float[] offsetPercentage = new float[12]
	{
		// offset for digits 0-9, blank and blink
		0.75f,	// start is .75 not 0
		0.0f, 0.0833333333f, 0.1666666667f, 0.25f, 0.33333333f, 0.416666667f, 0.5f, 0.5833333333f, 0.666666667f, 0.8333333333f, 0.9166666667f
	};
}
