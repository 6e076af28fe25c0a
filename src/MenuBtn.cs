/*
 * A menu tab button that switches its background and icon sprites between a pressed and a released
 * look. Awake caches the Button, the Image on the first child and the Image on that child's first
 * child, and SetPressed needs all three.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuBtn : MonoBehaviour
{
    [Header("Button")]
    [SerializeField] private Sprite m_BtnOn;
    [SerializeField] private Sprite m_BtnOff;

    [Header("Icon")]
    [SerializeField] private Sprite m_IconOn;
    [SerializeField] private Sprite m_IconOff;

    private Button m_Btn;
    private Image m_BtnImg;
    private Image m_IconImg;

    private void Awake()
    {
        m_Btn = GetComponent<Button>();
        m_BtnImg = transform.GetChild(0).GetComponent<Image>();
        m_IconImg = m_BtnImg.transform.GetChild(0).GetComponent<Image>();
    }

    public void SetPressed(bool isPressed)
    {
        // A pressed tab is not interactable, so the active tab can't be clicked again.
        m_Btn.interactable = !isPressed;
        m_IconImg.sprite = !isPressed ? m_IconOff : m_IconOn;
        m_BtnImg.sprite = !isPressed ? m_BtnOff : m_BtnOn;
    }

    public void SetOnClick(UnityEngine.Events.UnityAction onClick) {
        // Fetches the Button here in case this runs before Awake.
        if(m_Btn == null) 
        {
            m_Btn = GetComponent<Button>();
        }
        m_Btn.onClick.RemoveAllListeners();
        m_Btn.onClick.AddListener(() => {
            // The action runs before the click sound here, which is the reverse of
            // MainUI.SetOnClick.
            onClick.Invoke();
            Controllers.Get<SettingUI>().PlaySoundClick();
        });
    }
}
