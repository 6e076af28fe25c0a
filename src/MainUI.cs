/*
 * Runs the main menu screen, which has five tab buttons, a home panel, and settings and
 * coming-soon overlays that sit above a blocking layer. Start sets up services and settings,
 * presses Home, wires every click, and destroys any existing GameMaster object. SetTabBtn keeps
 * the pressed button and its panel, plus the pair before them, so that SetLastTab can restore the
 * earlier tab when an overlay closes. The shop, mission and leaderboard tabs all open the
 * coming-soon overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using Six.Data;
using DG.Tweening;
using UnityEngine.Events;

public class MainUI : MonoBehaviour
{
    [SerializeField] private MenuBtn m_BtnHome;
    [SerializeField] private MenuBtn m_BtnShop;
    [SerializeField] private MenuBtn m_BtnMission;
    [SerializeField] private MenuBtn m_BtnLeaderBoard;
    [SerializeField] private MenuBtn m_BtnSetting;
    [SerializeField] private Button m_BtnComingSoonClose;
    [SerializeField] private Button m_BtnSettingClose;
    [SerializeField] private Button m_BtnShopClose;
    [SerializeField] private GameObject m_Home;
    [SerializeField] private GameObject m_Shop;
    [SerializeField] private GameObject m_Setting;
    [SerializeField] private GameObject m_ComingSoon;
    [SerializeField] private GameObject m_Block;

    private Button m_BtnBlock;
    /// <summary>
    /// Currently pressed tab button and its panel; m_PreBtnTab and m_PreObjTab hold the pair before
    /// the last SetTabBtn call.
    /// </summary>
    private MenuBtn m_PressingTab;
    private GameObject m_ObjectTab;

    private MenuBtn m_PreBtnTab;
    private GameObject m_PreObjTab;

    private void Awake()
    {
        Controllers.Add(this);
    }

    private void Start()
    {
        // Limits input to one touch, so two tab buttons can't fire together.
        Input.multiTouchEnabled = false;

        Singleton<ServicesManager>.FixSingleton();
        Singleton<ServicesManager>.Instance.InitServices(false, false, false);

        Singleton<ServicesManager>.FixSingleton();
        var userData = Singleton<ServicesManager>.Instance.userData;

        // SettingUI must be initialised here, because every click handler calls its
        // PlaySoundClick.
        Controllers.Get<SettingUI>().Init();

        m_BtnBlock = m_Block.GetComponent<Button>();

        // Presses only Home before ShowHome runs, so the menu opens on the home tab.
        m_BtnHome.SetPressed(true);
        m_BtnShop.SetPressed(false);
        m_BtnSetting.SetPressed(false);
        m_BtnMission.SetPressed(false);
        m_BtnLeaderBoard.SetPressed(false);

        ShowHome();
        m_Setting.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);

        m_BtnHome.SetOnClick(ShowHome);
        m_BtnShop.SetOnClick(ShowShop);
        m_BtnMission.SetOnClick(ShowMission);
        m_BtnLeaderBoard.SetOnClick(ShowLeaderBoard);
        m_BtnSetting.SetOnClick(ShowSetting);
        SetOnClick(m_BtnSettingClose, HideSetting);
        SetOnClick(m_BtnComingSoonClose, HideComingSoon);
        SetOnClick(m_BtnShopClose, HideShop);

        if (GameMaster.instance != null)
        {
            Destroy(GameMaster.instance.gameObject);
        }
    }

    private void ShowBlock()
    {
        m_Block.SetActive(true);
    }

    private void HideBlock()
    {
        m_Block.SetActive(false);
    }

    private void ShowHome()
    {
        HideBlock();
        // Passing true hides the previous tab panel; when that panel is m_Home itself, the next
        // line turns it back on.
        SetTabBtn(m_BtnHome, true, m_Home);
        m_Home.SetActive(true);
    }

    private void ShowShop()
    {
        // Example: ShowComingSoon makes Home current, then SetTabBtn(m_BtnShop) stores Home and
        // m_Home as previous; closing the overlay calls SetLastTab, which presses Home again.
        ShowComingSoon();
        SetTabBtn(m_BtnShop);
    }

    private void HideShop()
    {
        m_Shop.SetActive(false);
        ShowHome();
    }

    private void ShowMission()
    {
        ShowComingSoon();
        SetTabBtn(m_BtnMission);
    }

    private void ShowLeaderBoard()
    {
        ShowComingSoon();
        SetTabBtn(m_BtnLeaderBoard);
    }

    private void ShowSetting()
    {
        // ShowHome must come before ShowBlock, because ShowHome hides the block; it also makes
        // Home the tab that SetLastTab returns to.
        ShowHome();
        ShowBlock();
        m_Setting.SetActive(true);
        for (int i = 0; i < m_Setting.transform.GetChild(1).childCount; i++)
        {
            Debug.LogError(m_Setting.transform.GetChild(1).GetChild(i).name);
        }
        SetTabBtn(m_BtnSetting);
    }

    private void HideSetting()
    {
        HideBlock();
        m_Setting.SetActive(false);
        SetLastTab();
    }

    private void ShowComingSoon()
    {
        ShowHome();
        ShowBlock();
        m_ComingSoon.SetActive(true);
        // Tapping the block layer also closes the coming-soon overlay.
        SetOnClick(m_BtnBlock, HideComingSoon);
    }

    private void HideComingSoon()
    {
        HideBlock();
        m_ComingSoon.SetActive(false);
        SetLastTab();
        // Removes the block handler so that the block used by settings does not run
        // HideComingSoon.
        SetOnClick(m_BtnBlock, null);
    }

    /// <summary>
    /// Replaces every listener on the button; passing null leaves it with none. The click sound
    /// plays before the action.
    /// </summary>
    private void SetOnClick(Button btn, UnityAction action) 
    {
        btn.onClick.RemoveAllListeners();
        if (action != null) 
        {
            btn.onClick.AddListener(() => 
            {
                Controllers.Get<SettingUI>().PlaySoundClick();
                action.Invoke();
            });
        }
    }

    private void SetTabBtn(MenuBtn btn, bool isHidePreObjTab = false, GameObject objTab = null)
    {
        if (isHidePreObjTab && m_ObjectTab != null)
        {
            m_ObjectTab.SetActive(false);
        }

        if (m_PressingTab != null)
        {
            m_PressingTab.SetPressed(false);
        }

        if (btn != null)
        {
            btn.SetPressed(true);
        }

        // Saves the outgoing pair before overwriting it, which is why SetLastTab can only go back
        // one step.
        m_PreBtnTab = m_PressingTab;
        m_PreObjTab = m_ObjectTab;
        m_PressingTab = btn;
        m_ObjectTab = objTab;
    }

    private void SetLastTab() 
    {
        SetTabBtn(m_PreBtnTab, false, m_PreObjTab);
    }

}
