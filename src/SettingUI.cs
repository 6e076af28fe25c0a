using UnityEngine;

/// <summary>
/// Settings panel of the main screen. It registers in Controllers on Awake, like MainUI.
/// </summary>
public class SettingUI : MonoBehaviour
{
    public AudioClip ClickClip;

    private AudioSource m_AudioSource;
    private GlobalData m_UserData;

    private void Awake()
    {
        Controllers.Add(this);
        m_AudioSource = GetComponent<AudioSource>();
    }

    public void Init()
    {
        m_UserData = Singleton<ServicesManager>.Instance.userData;
    }

    public void PlaySoundClick()
    {
        if (m_UserData.IsSound)
        {
            m_AudioSource.PlayOneShot(ClickClip);
        }
    }
}
