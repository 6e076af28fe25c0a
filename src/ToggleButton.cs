/*
 * Shows exactly one of two buttons, the on or the off one, and switches which one when the state
 * is set or toggled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour {
	
	public Button on;
	public Button off;
	private bool isOn;
	public bool IsOn
	{
		get
		{
			return isOn;
		}
		set
		{
			isOn = value;
			UpdateButtons ();
		}
	}

	public void Toggle()
	{
		isOn = !isOn;
		UpdateButtons ();
	}
	public void UpdateButtons()
	{
		on.gameObject.SetActive (isOn);
		off.gameObject.SetActive (!isOn);
	}

}
