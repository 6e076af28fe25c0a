/*
 * Drives the end-of-round panel and its ads. Both Show overloads call methods on the Android
 * activity that Start fetches, so Start has to run before either of them. They then turn on the
 * blocker and the panel, fill in the numbers and relabel one text. The Home and Next buttons first
 * wait for the services manager's ad callback and only then close the panel. UpdateLevel moves the
 * experience bar between two x positions, using a two-part tween when a level boundary is crossed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour
{
    [SerializeField]
    GameObject m_Block;
    [SerializeField]
    GameObject m_Panel;

    [SerializeField]
    Button m_HomeBtn;
    [SerializeField]
    Button m_NextBtn;

    [SerializeField]
    Text m_ScoreTxt;
    [SerializeField]
    Text m_BestTxt;
    [SerializeField]
    Text m_LevelTxt;
    [SerializeField]
    Text m_LevelCompleteTxt;

    [SerializeField]
    RectTransform m_ProgressBar;
    [SerializeField]
    Vector2 m_ProgressMoveX;

    //Hiển thị quảng cáo  
    private GameObject[] obj;
    private AndroidJavaClass jc;
    private AndroidJavaObject jo;

    /// <summary>
    /// fail counts calls to Show(score, best), and over records whether the most recent third call
    /// played a video.
    /// </summary>
    private int fail = 0;
    private bool over = false;


    // Start is called before the first frame update
    void Start()
    {

        // The ad calls in the Show methods are made on this activity object, so they only work on
        // Android after Start has run.
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void Show(int score, int best)
    {
        fail += 1;
        Debug.LogError(fail + "Faill");
       
        // Every third call resets the counter. It plays a video when a reward is loaded and an
        // interstitial when none is.
        if (fail == 3)
        {
            
            if (Singleton<ServicesManager>.Instance.IsRewardLoaded() == true)
            {
                over = true;
                jo.Call("showVideo");
                fail = 0;
            }else if (Singleton<ServicesManager>.Instance.IsRewardLoaded() == false)
            {
                    over = false;
                    jo.Call("showInters");
                    fail = 0;
            }
            
        
           
        }
        // The third call has shown its ad above. over persists across calls: after a video, later
        // calls skip this interstitial until a third call finds no reward loaded.
        else if (over != true)
        {
            jo.Call("showInters");
        }

        m_Block.SetActive(true);
        m_Panel.SetActive(true);

        m_ScoreTxt.text = score.ToString();
        m_BestTxt.text = best.ToString();

        // Only the first Text whose content is exactly "score" gets replaced. The return statement
        // ends both the scan and the method.
        Text[] ListText = FindObjectsOfType<Text>();

        
            for (int i = 0; i<ListText.Length;i++)
        {
            if (ListText[i].text == "score")
            {
                ListText[i].text = "分数";
                return;
            }
        }

    }

    

    /// <summary>
    /// This overload shows an interstitial on every call and has no counter.
    /// </summary>
    public void Show(int levelComplete)
    {
        jo.Call("showInters");
        m_Block.SetActive(true);
        m_Panel.SetActive(true);

        m_LevelCompleteTxt.text = levelComplete.ToString();
        Text[] ListText = FindObjectsOfType<Text>();


        for (int i = 0; i < ListText.Length; i++)
        {
            if (ListText[i].text == "Level")
            {
                ListText[i].text = "关卡";
                return;
            }
        }
    }


    void Hide()
    {
        m_Block.SetActive(false);
        m_Panel.SetActive(false);
    }

    public void SetOnPressHome(UnityAction action)
    {
        // Listeners are cleared first, so calling this again replaces the handler instead of
        // adding a second one.
        m_HomeBtn.onClick.RemoveAllListeners();
        m_HomeBtn.onClick.AddListener(() => {
            // Hiding the panel, running the action and loading scene 0 all wait until the services
            // manager invokes this callback.
            Singleton<ServicesManager>.Instance.ShowFullAdsWithTime(60, () => {
                Hide();
                action();
                CUtils.LoadScene(0, true);
            });
        });
    }



    public void SetOnPressNext(UnityAction action)
    {
        m_NextBtn.onClick.RemoveAllListeners();
        m_NextBtn.onClick.AddListener(() => {
            Singleton<ServicesManager>.Instance.ShowFullAdsWithTime(60, () => {
                Hide();
                action();
            });
        });
    }

    /// <summary>
    /// Reads the bar position before and after IncreaseExp and saves the user data before any
    /// animation starts.
    /// </summary>
    void UpdateLevel()
    {
        GlobalData userData = Singleton<ServicesManager>.Instance.userData;
        int oldLevel = userData.GetLevel();
        float oldPosX = expToPosX(userData.Experience, userData.GetMinExp(), userData.GetMaxExp());

        userData.IncreaseExp();
        int newLevel = userData.GetLevel();

        float newPosX = expToPosX(userData.Experience, userData.GetMinExp(), userData.GetMaxExp());

        m_LevelTxt.text = oldLevel.ToString();
        Singleton<ServicesManager>.Instance.SaveUserData();


        float moveProgressDuration = 2; //Thời gian chạy hiệu ứng

        Vector2 prePos,preFrom,preTo,from;

        float preDistance, distance,preDuration,duration;

        // When the level stays the same, the bar tweens straight from its old x to its new x over
        // the full two seconds.
        if (oldLevel == newLevel)
        {
            prePos = m_ProgressBar.anchoredPosition;
            prePos.x = oldPosX; //vị trí đang hiển thị thanh tiến độ

            Vector2 endPos = m_ProgressBar.anchoredPosition;
            endPos.x = newPosX;

            m_ProgressBar.anchoredPosition = prePos;
            m_ProgressBar.DOAnchorPos(endPos, moveProgressDuration, false);

            m_LevelTxt.text = newLevel.ToString();

        }
        else
        {
            prePos = m_ProgressBar.anchoredPosition;
            prePos.x = oldPosX; //vị trí đang hiển thị thanh tiến độ

            preTo = m_ProgressBar.anchoredPosition;//vị trí hết thanh tiến độ cũ
            preTo.x = m_ProgressMoveX.y;

            preFrom = m_ProgressBar.anchoredPosition;
            preFrom.x = m_ProgressMoveX.x; //vị trí bắt đầu thanh tiến độ mới

            from = m_ProgressBar.anchoredPosition;
            from.x = newPosX;//vị trí hiện tại thanh tiến độ mới



            // The two seconds are split according to distance. With m_ProgressMoveX (0, 400), an
            // old x of 300 and a new x of 100, both legs are 100 long, so each gets 0.5 × 2 = 1
            // second.
            preDistance = (preTo.x - prePos.x);
            distance = (from.x - preFrom.x);

            preDuration = preDistance / (preDistance + distance);
            duration = 1 - preDuration;

            Sequence move = DOTween.Sequence();

            m_ProgressBar.anchoredPosition = prePos;
            Tweener preTween = m_ProgressBar.DOAnchorPos(preTo, moveProgressDuration * preDuration, false)
                .OnComplete(() => {
                    m_ProgressBar.anchoredPosition = preFrom;
                    m_LevelTxt.text = newLevel.ToString();

                });

            Tweener tween = m_ProgressBar.DOAnchorPos(from, moveProgressDuration * duration, false);

            move.Append(preTween);
            move.Append(tween);

            move.Play();
        }
    }

    /// <summary>
    /// Maps experience linearly between the two bar x values. With a range of 1000 to 2000, 1250
    /// gives a rate of 0.25, so for (0, 400) the result is 100. With GlobalData, the span is always
    /// 1000 and never zero.
    /// </summary>
    float expToPosX(int exp,int expMin,int expMax)
    {
        float rate = (exp - expMin) * 1.0f / (expMax - expMin);
        return m_ProgressMoveX.x + rate * (m_ProgressMoveX.y - m_ProgressMoveX.x);
    }

    /// <summary>
    /// Logs the name of every GameObject in the scene that has a Text component.
    /// </summary>
    public void Test()
    {
        obj = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (GameObject go in obj)
        {
            if (go.GetComponent<Text>())
            {
                Debug.LogError(go.name + "##");
            }
        }
    }
}
