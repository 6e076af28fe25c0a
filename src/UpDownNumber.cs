/*
 * Holds an integer shown as its text, as "n/max" when hasLimit is set, and calls onNumberChanged
 * on every change.
 */
using System;
using UnityEngine;

public class UpDownNumber : MonoBehaviour
{
	public int max = 1000;
	public int min = 1;
	public int number = 1;
	public bool hasLimit = false;
	public Action onNumberChanged;
    private void Start()
    {
		
		Number = number;

    }
    public int Number
	{
		get { return number; }
		set {

			number = value;
			if (hasLimit)
				gameObject.SetText(number + "/" + max);
			else
				gameObject.SetText(number.ToString());
			if (onNumberChanged != null)
				onNumberChanged();

		}
	}

	/// <summary>
	/// Does nothing when max is 0. With min 1, max 10 and number 9, a step of +5 clamps to 10 when
	/// hasLimit is set, or becomes 14 without it.
	/// </summary>
	public void OnNumberChanged(int value)
	{
        Sound.instance.PlayButton(Sound.Button.Default);
        if (max == 0) return;
		if (hasLimit)
			Number = Mathf.Clamp(number + value, min, max);
		else
			Number = Mathf.Max(number + value, min);
	}
}
