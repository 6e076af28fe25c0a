using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button that plays the default click sound; subclasses add to OnButtonClick.
/// </summary>
public class MyButton : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnButtonClick);
    }

    public virtual void OnButtonClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
    }
}
