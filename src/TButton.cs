/*
 * A button that flips its on state after the base click handling. Every time the state is set, the
 * Image sprite on the same GameObject is swapped to on or off.
 */
using UnityEngine;
using UnityEngine.UI;
public class TButton : MyButton
{
    public bool isOn;
    public Sprite on;
    public Sprite off;
    public bool IsOn
    {
        get
        {
            return isOn;
        }
        set
        {
            isOn = value;
            UpdateButtons();
        }
    }

    
    public override void OnButtonClick()
    {
        base.OnButtonClick();
        IsOn = !IsOn;
    }
    public void UpdateButtons()
    {
        GetComponent<Image>().sprite = isOn == false ? off : on;
    }
}
