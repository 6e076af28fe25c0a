/*
 * Pause overlay whose buttons are found by child index rather than serialized fields, so the
 * hierarchy order must match and Init must run before Show, Hide or any Set...Action call. Init
 * gives Help an empty action, makes Home load scene 0 through ShowFullAdsWithTime, and starts the
 * panel hidden. Resume and close share one action, and restart runs its action through the same ad
 * call with 60f.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class PauseUI : MonoBehaviour
{
    [Header("Sound")]
    [SerializeField] private Sprite m_SoundOn;
    [SerializeField] private Sprite m_SoundOff;

    private GlobalData m_UserData;
    private GameObject m_PausePanel;
    private Button m_Resume;
    private Button m_Restart;
    private Button m_Help;
    private Button m_Sound;
    private Button m_LevelSelect;
    private Button m_Home;
    private Button m_Close;
    private Image m_SoundImg;

    private void Start()
    {
    }

    public void Init()
    {
        Singleton<ServicesManager>.FixSingleton();
        Singleton<ServicesManager>.Instance.InitServices(false, false, false);
        Singleton<ServicesManager>.FixSingleton();
        m_UserData = Singleton<ServicesManager>.Instance.userData;

        // Path: child 0 is the pause panel; its child 2 holds the button row at child 1 and the
        // close button at child 2.
        m_PausePanel = transform.GetChild(0).gameObject;

        var panel = m_PausePanel.transform.GetChild(2);
        var childPanel = panel.GetChild(1);
        // Row order is resume, restart, help, sound, level select, home.
        m_Resume = childPanel.GetChild(0).GetComponent<Button>();
        m_Restart = childPanel.GetChild(1).GetComponent<Button>();
        m_Help = childPanel.GetChild(2).GetComponent<Button>();
        m_Sound = childPanel.GetChild(3).GetComponent<Button>();
        m_Sound.gameObject.SetActive(false);
        m_LevelSelect = childPanel.GetChild(4).GetComponent<Button>();
        m_Home = childPanel.GetChild(5).GetComponent<Button>();
        m_SoundImg = m_Sound.GetComponent<Image>();
        m_Close = panel.GetChild(2).GetComponent<Button>();

        SetHelpAction(() => { });
        SetHomeAction(() =>
        {
            Singleton<ServicesManager>.Instance.ShowFullAdsWithTime(60f, () =>
            {
                CUtils.LoadScene(0, true);
            }, null);
        });
        Hide();
    }

    public void Show(bool isHexaPuzzle)
    {
        // The level select button is shown only when isHexaPuzzle is true.
        m_LevelSelect.gameObject.SetActive(isHexaPuzzle);
        m_PausePanel.SetActive(true);
    }

    public void Hide()
    {
        m_PausePanel.SetActive(false);
    }

    /// <summary>
    /// The same action is bound to resume and close, so both leave the pause the same way.
    /// </summary>
    public void SetResumeAction(UnityAction action)
    {
        m_Resume.onClick.RemoveAllListeners();
        m_Resume.onClick.AddListener(action);
        SetCloseAction(action);
    }

    public void SetRestartAction(UnityAction action)
    {
        m_Restart.onClick.RemoveAllListeners();
        m_Restart.onClick.AddListener(() =>
        {
            // The restart action is passed as the ShowFullAdsWithTime callback instead of running
            // directly.
            Singleton<ServicesManager>.Instance.ShowFullAdsWithTime(60f, () =>
            {
                action.Invoke();
            }, null);
        });
    }

    public void SetHelpAction(UnityAction action)
    {
        m_Help.onClick.RemoveAllListeners();
        m_Help.onClick.AddListener(action);
    }

    private void SetSoundAction(UnityAction action)
    {
        Debug.LogError("rnb");
        m_Sound.onClick.RemoveAllListeners();
        m_Sound.onClick.AddListener(action);
    }

    public void SetLevelSelectAction(UnityAction action)
    {
        m_LevelSelect.onClick.RemoveAllListeners();
        m_LevelSelect.onClick.AddListener(action);
    }

    private void SetHomeAction(UnityAction action)
    {
        m_Home.onClick.RemoveAllListeners();
        m_Home.onClick.AddListener(action);
    }

    private void SetCloseAction(UnityAction action)
    {
        m_Close.onClick.RemoveAllListeners();
        m_Close.onClick.AddListener(action);
    }

    private void ReloadSoundState()
    {
        // Reads IsSound from the user data loaded in Init, so it needs Init first.
        m_SoundImg.sprite = !m_UserData.IsSound ? m_SoundOff : m_SoundOn;
    }
}
