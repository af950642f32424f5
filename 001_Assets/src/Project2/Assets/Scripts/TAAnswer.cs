/*
 * Collects typed digits into a three-slot array aligned to the right, so a 1-digit answer starts
 * at slot 2 and a 2-digit one at slot 1, with 10 marking an empty slot. AddDigit returns 0 while
 * the answer is incomplete or the input is ignored. Once slot 2 is filled, it returns 1 or 2
 * depending on whether the number equals correctAnswer.
 */
using UnityEngine;

public class TAAnswer
{
	public TAAnswer(int _correctAnswer)
	{
		_TAAnswer(_correctAnswer);
	}

	public void Reset()
	{
		_Reset();
	}

	public int AddDigit(int digit)
	{
		return _AddDigit(digit);
	}

	public int[] GetCurrentDigits()
	{
		return digits;
	}

	public int GetCurrentIndex()
	{
		return idx;
	}

	protected void _TAAnswer(int _correctAnswer)
	{
		correctAnswer = _correctAnswer;
		digits = new int[3];
		if (correctAnswer <= 9) {
			numDigitsInAnswer = 1;
		} else if (correctAnswer <= 99) {
			numDigitsInAnswer = 2;
		} else {
			numDigitsInAnswer = 3;
		}
		Reset();
	}

	protected void _Reset()
	{
		idx = 0;
		if (numDigitsInAnswer == 1) idx = 2;
		if (numDigitsInAnswer == 2) idx = 1;
		if (numDigitsInAnswer == 3) idx = 0;
		digits[0] = 10;
		digits[1] = 10;
		digits[2] = 10;
	}

	protected int _AddDigit(int digit)
	{
		if ((digit < 0) || (digit > 10)) return 0; 
		// Backspace steps back only from a slot after the answer's first slot, so a 1-digit answer
		// has nothing to erase; the digit it steps back to is overwritten by the next entry.
		if (digit == 10) { // backspace
			if ((numDigitsInAnswer == 2) && (idx == 2)) {
				digits[idx] = 10;
				idx--;
			}
			if ((numDigitsInAnswer == 3) && (idx >= 1)) {
				digits[idx] = 10;
				idx--;
			}
			return 0;
		}
		digits[idx++] = digit;
		if (idx < 3) return 0;

		// For 56, entry starts at slot 1: 5 then 6 fill slots 1 and 2, giving 6 + 5 * 10 = 56 and
		// a return of 1.
		int ans = digits[2];
		if (numDigitsInAnswer > 1) ans = ans + digits[1] * 10;
		if (numDigitsInAnswer > 2) ans = ans + digits[0] * 100;
		if (ans == correctAnswer) {
			return 1;
		}

		return 2;
	}

	protected int correctAnswer;
	protected int idx;
	private int[] digits;
	private int numDigitsInAnswer;
}
