/*
 * Drives the game's menu, store, playing, pause and share screens: it turns events from
 * EventDispatcher into panel, text and tween changes, and turns button clicks into posted events
 * or direct calls on the GameController, ServicesManager and SoundManager singletons. Init must be
 * called from outside, because Start is empty; it subscribes every listener and wires the pause
 * and game-over callbacks. Score and best-score texts are animated by coroutines that share
 * currentScore and currentBestScore with the menu update handlers. Store purchases spend stars,
 * unlock a hexagon index and save the chosen index through GameController.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DemoObserver;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

namespace EVROVIA.Six
{
    public class UIManager : Singleton<UIManager>

    {

        #region Fields

        [Header("Panels")]
        [SerializeField] private GameObject Canvas;

        [Header("Menu")]
        [SerializeField] private GameObject MenuPanel;
        [SerializeField] private Text ScoreMenuText;
        [SerializeField] private Text BestScoreMenuText;
        [SerializeField] private GameObject CoverPanel;
        [SerializeField] private Text StarCountTextMenu;
        [SerializeField] private Sprite SoundOn;
        [SerializeField] private Sprite SoundOff;
        [SerializeField] private Button SoundButtonMenu;

        [Header("Store")]
        [SerializeField] private GameObject StorePanel;
        [SerializeField] private Text StarCountTextStore;
        public Image[] HexagonInStore;
        public GameObject[] PriceObject;
        public GameObject[] ChooseObjects;

        [Header("Playing")]
        [SerializeField] private GameObject PlayingPanel;
        [SerializeField] private Text ScorePlayingText;
        [SerializeField] private Text BestScorePlayingText;
        [SerializeField] private Text StarCountTextPlaying;
        [SerializeField] private GameObject TransparentUI;

        [Header("Pause")]
        [SerializeField] private PauseUI pauseUI;
        [SerializeField] private GameObject PausePanel;
        [SerializeField] private Text StarCountTextPause;
        [SerializeField] private Sprite SoundOnPause;
        [SerializeField] private Sprite SoundOffPause;
        [SerializeField] private Button SoundButtonPause;

        [Header("Share")]
        [SerializeField] private GameObject SharePanel;
        [SerializeField] private Text ScoreShare;

        private string urlRateIOS = "https://itunes.apple.com/app/idYOUR_APP_ID";
        private string urlRateAndroid = "market://details?id=YOUR_PACKAGE_ID";
        private string zoneId = "rewardedVideo";
        /// <summary>
        /// Holds the sound setting that SetSoundState reads and SoundButtonClick flips.
        /// </summary>
        public GlobalData userData;

        // These holds the last ScoreText and BestScore text values
        private int currentScore;
        /// <summary>
        /// Menu updates set these values, and each playing-score animation counts up from them, so
        /// the menu handlers decide where the next animation starts.
        /// </summary>
        private int currentBestScore;

        // for count number animation
        private Coroutine UpdateScoreCoroutine;
        /// <summary>
        /// Handles of the running count-up coroutines, kept so a new score update can stop the old
        /// animation before starting another.
        /// </summary>
        private Coroutine UpdateBestScoreCoroutine;

        [SerializeField] private GameObject testPos;
        [SerializeField] private GameObject testPos2;

        #endregion


        protected void Start()
        {
           

        }

        /// <summary>
        /// Listeners are registered before the PauseUI and GameOverUI lookups, so events posted
        /// afterwards reach this object. Both lookups use FindObjectOfType, so each object must
        /// exist in the loaded scene when Init runs.
        /// </summary>
        public void Init()
        {
            
            RegisterEvents();

            pauseUI = FindObjectOfType<PauseUI>();
            pauseUI.Init();
            // Restart from the pause menu hides it, posts Restart through RestartPauseButtonClick,
            // then logs the restart to ServicesManager under GameID.HexaFall.
            pauseUI.SetRestartAction(() =>
            {
                pauseUI.Hide();
                RestartPauseButtonClick();
                Singleton<ServicesManager>.Instance.SendLogRestart(GameID.HexaFall);
            });

            pauseUI.SetResumeAction(()=>
            {
                pauseUI.Hide();
                ResumeButtonClick();
            });

            GameOverUI gameOverPanel = FindObjectOfType<GameOverUI>();
            gameOverPanel.SetOnPressHome(() =>
            {
            });

            // The game-over Next button reuses the pause-menu restart path, so it also posts
            // Restart and plays the button sound.
            gameOverPanel.SetOnPressNext(() =>
            {
                RestartPauseButtonClick();
            });
        
        }

        // Registering all event
        private void RegisterEvents()
        {

                // Init Game and Ui Function
                EventDispatcher.Instance.RegisterListener(EventID.ShowMenuUI, (sender ,param)=>OnShowGameOver());
                EventDispatcher.Instance.RegisterListener(EventID.HideMenuUI, (sender ,param)=>OnHideGameOver());
                EventDispatcher.Instance.RegisterListener(EventID.TweenCoverUI, (sender ,param)=>OnTweenCoverPanel());
                EventDispatcher.Instance.RegisterListener(EventID.HideCoverUI, (sender ,param)=>OnHideCoverPanel());
                // The int and Shape casts unbox param directly, so posting one of these events
                // with a payload of another type throws when the listener runs.
                EventDispatcher.Instance.RegisterListener(EventID.UpdateScoreMenuUI, (sender ,param)=>OnUpdateScoreMenu((int)param));
                EventDispatcher.Instance.RegisterListener(EventID.UpdateBestScoreMenuUI, (sender ,param)=>OnUpdateBestScoreMenu((int)param));
                EventDispatcher.Instance.RegisterListener(EventID.UpdateScoreUI, (sender ,param)=>OnUpdateScore((int)param));
                EventDispatcher.Instance.RegisterListener(EventID.UpdateBestScoreUI, (sender ,param)=>OnUpdateBestScore((int)param));

                EventDispatcher.Instance.RegisterListener(EventID.ShowPlayUI, (sender ,param)=>OnShowPlayingUI());
                EventDispatcher.Instance.RegisterListener(EventID.HidePlayUI, (sender ,param)=>OnHidePlayingUI());
                EventDispatcher.Instance.RegisterListener(EventID.HideTransparentPlayUI, (sender ,param)=>HideTransparentUIWhenDie());
                EventDispatcher.Instance.RegisterListener(EventID.ShowPauseUI, (sender ,param)=>OnShowPauseMenu());
                EventDispatcher.Instance.RegisterListener(EventID.HidePauseUI, (sender,param)=>OnHidePauseMenu());
                EventDispatcher.Instance.RegisterListener(EventID.PlayParticlePointUI, (sender, param)=>OnSetFloatTexting((Shape)param));
                EventDispatcher.Instance.RegisterListener(EventID.UpdateStarCountPlay,(sender,param)=> OnUpdateStarCountPlay((int) param));
        
        }

        #region Menu Button Click Event
        public void PlayButtonClick()
        {
            print("Play click");
            EventDispatcher.Instance.PostEvent(EventID.Play);
        }

        public void StoreButtonClick()
        {
            ShowStore();
            SoundManager.instance.PlayButtonSound();
        }

        public void RateUsButtonClick()
        {
            SoundManager.instance.PlayButtonSound();
        }

        /// <summary>
        /// Applies the saved sound flag to the SoundManager and both sound buttons without changing
        /// the flag or saving it.
        /// </summary>
        public void SetSoundState()
        {
            if (userData.IsSound)
            {
                SetUnMute();
            }
            else
            {
                SetMute();
            }
        }

        /// <summary>
        /// Flips the flag, updates sound and sprites to match, then persists the user data, so the
        /// choice survives a restart.
        /// </summary>
        public void SoundButtonClick()
        {
            if (!userData.IsSound)
            {
                SetUnMute();
                userData.IsSound = true;
            }
            else
            {
                SetMute();
                userData.IsSound = false;
            }

            Singleton<ServicesManager>.Instance.SaveUserData();
        }

        /// <summary>
        /// The button sound is played after unmuting; SetMute plays none. Both methods swap the
        /// menu and pause sprites together so the two buttons always show the same state.
        /// </summary>
        private void SetUnMute()
        {
            SoundManager.instance.SetUnMute();
            SoundManager.instance.PlayButtonSound();
            SoundButtonMenu.image.sprite = SoundOn;
           
            SoundButtonPause.image.sprite = SoundOnPause;
        }

        private void SetMute()
        {
            SoundManager.instance.SetMute();
            SoundButtonMenu.image.sprite = SoundOff;
            
            SoundButtonPause.image.sprite = SoundOffPause;
        }
        public void LeaderboardButtonClick()
        {
         
            SoundManager.instance.PlayButtonSound();
        }

        public void NoadsButtonClick()
        {
            

            SoundManager.instance.PlayButtonSound();
        }

        public void RestorePurchaseButtonClick()
        {
 
            SoundManager.instance.PlayButtonSound();
        }

        public void RewardVideoButtonClick()
        {
        }

        /// <summary>
        /// Adds 20 stars to GameController and refreshes all four star texts with the new total.
        /// </summary>
        private void OnFinishedVideo()
        {
            Singleton<GameController>.Instance.StarsCollected += 20;
            // Update current star count
            // Update panel store text
            OnUpdateStarCountPlay(Singleton<GameController>.Instance.StarsCollected);
        }

        public void ShareBestScoreButtonClick()
        {
            showSharePanel();
            ScoreShare.text = Singleton<GameController>.Instance.BestScore.ToString();
        }

        public void ShareCurrentScoreButtonClick()
        {
            showSharePanel();
            ScoreShare.text = Singleton<GameController>.Instance.Score.ToString();
        }

        /// <summary>
        /// The share panel and the game-over menu replace each other: showing one hides the other,
        /// and hideSharePanel reverses it.
        /// </summary>
        private void showSharePanel()
        {
            SharePanel.SetActive(true);
            OnHideGameOver();
        }

        private void hideSharePanel()
        {
            SharePanel.SetActive(false);
            OnShowGameOver();
        }
        public void HomeSharePanelButtonClick()
        {
            hideSharePanel();
        }

        public void ShareButtonClick()
        {
            StartCoroutine(ShareScreenshot());
        }

        /// <summary>
        /// Waits for end of frame so ReadPixels reads the fully rendered frame. The capture size
        /// scales a 487 by 750 reference against a 1334-pixel reference height; with Screen.height
        /// 1334 the divisor is 1334/487, so h is 487 and w is 487 times 750/487, which is 750. The
        /// rectangle is centred on the screen.
        /// </summary>
        public IEnumerator ShareScreenshot()
        {
            yield return new WaitForEndOfFrame();

            float originw = 487;
            float originh = 750;
            float ratio = originh / originw;

            float referenceHeight = 1334f;
            int w = (int)(Screen.height / (referenceHeight / originw) * ratio);
            int h = (int)(Screen.height / (referenceHeight / originw));

            // Create a texture the size of the screen, RGB24 format
            Texture2D screenTexture = new Texture2D(w, h, TextureFormat.RGB24, true);

            // Read screen contents into the texture
            screenTexture.ReadPixels(new Rect(Screen.width / 2f - w / 2, Screen.height / 2f - h / 2f, w, h), 0, 0);
            screenTexture.Apply();
            Destroy(screenTexture);

           
        }

        public void GoHomeButton()
        {
            HideStore();
            SoundManager.instance.PlayButtonSound();
         }
        #endregion


        #region StoreManager
        private void ShowStore()
        {
            StorePanel.SetActive(true);
            UpdateUnlockListInStore();
        }

        private void HideStore()
        {
            StorePanel.SetActive(false);
        }



        /// <summary>
        /// The price is fixed at 30 stars. A hidden price object marks an index as already
        /// unlocked, so clicking it only selects it. Otherwise, with 45 stars, the player is left
        /// with 15, the star texts update, and the index is unlocked and then selected.
        /// </summary>
        public void BuyHexagonButtonClick(int index)
        {
            int priceInStar = 30;
            if (PriceObject[index].activeSelf == false)
            {
                ChooseIndexHexagon(index);
                SoundManager.instance.PlayButtonSound();
                return;
            }
            if (Singleton<GameController>.Instance.StarsCollected >= priceInStar)
            {
                Singleton<GameController>.Instance.StarsCollected -= priceInStar;
                // Money is lowered too and saved, as TakeStar does, since LoadData reads the star
                // count back from it.
                Singleton<ServicesManager>.Instance.userData.Money -= priceInStar;
                Singleton<ServicesManager>.Instance.SaveUserData();
                OnUpdateStarCountPlay(Singleton<GameController>.Instance.StarsCollected);
                UnlockIndex(index);
                ChooseIndexHexagon(index);
                SoundManager.instance.PlayBoughtItemSound();

            }
            else
            {
                // With fewer than 30 stars nothing is spent; a fading notice appears over that
                // hexagon instead.
                ShowNotEnoughStar(index);
                SoundManager.instance.PlayButtonSound();
            }
        }

        // Show text Not Enough Star if player dont have enough star
        private void ShowNotEnoughStar(int index)
        {
            Vector3 PointStarPos = HexagonInStore[index].transform.position;

            float timeTween = 0.8f;
            float scaleSize = 1.5f;
            GameObject point = AssetsController.Instance.NotEnoughText.Spawn();
            point.transform.SetParent(HexagonInStore[index].transform);

            point.transform.position = PointStarPos;

            // For compatibility
            point.transform.localScale = Vector3.one;
            point.GetComponent<Text>().color = new Color(point.GetComponent<Text>().color.r, point.GetComponent<Text>().color.g, point.GetComponent<Text>().color.b, 1f);
            point.transform.DOScale(new Vector3(scaleSize, scaleSize, 1), timeTween).SetUpdate(true);
            point.GetComponent<Text>().DOFade(0, timeTween).SetUpdate(true);
            StartCoroutine(RecycleTextPoint(point));
        }

        /// <summary>
        /// Rebuilds the store view from GameController.UnlockListHexagon: each unlocked index gets
        /// its real sprite and its price is hidden, then the selection marker is placed. Every
        /// stored index must be valid for HexagonInStore, PriceObject and
        /// AssetsController.HexagonList.
        /// </summary>
        private void UpdateUnlockListInStore()
        {
            // Restore all ball unlocked before
            for(int i = 0; i < Singleton<GameController>.Instance.UnlockListHexagon.Count; i++)
            {
                HexagonInStore[Singleton<GameController>.Instance.UnlockListHexagon[i]].sprite = Singleton<AssetsController>.Instance.HexagonList[Singleton<GameController>.Instance.UnlockListHexagon[i]];
                PriceObject[Singleton<GameController>.Instance.UnlockListHexagon[i]].SetActive(false);
            }

            // Set current ball
            ChooseObjectEffect();
        }

        // Unlock one index
        private void UnlockIndex(int index)
        {
            if (PriceObject[index].activeSelf == true)
            {
                PriceObject[index].SetActive(false);
                HexagonInStore[index].sprite = Singleton<AssetsController>.Instance.HexagonList[index];
                // When user bought the ball , we add that to unlocked list and store to GameController
                Singleton<GameController>.Instance.UnlockListHexagon.Add(index);
            }
        }

        // Choose one index to set sprite
        private void ChooseIndexHexagon(int index)
        {
            if (index != Singleton<GameController>.Instance.IndexChooseHexagon)
            {
                Singleton<GameController>.Instance.IndexChooseHexagon = index;
                Singleton<GameController>.Instance.ChooseSpriteHexagon();
                Singleton<GameController>.Instance.SaveData();
                // And set efect for choose object
                ChooseObjectEffect();
            }
        }
        
        /// <summary>
        /// Turns off every marker, then turns on the one at IndexChooseHexagon, which must be below
        /// ChooseObjects.Length.
        /// </summary>
        private void ChooseObjectEffect()
        {
            // Set all current ball inactivae effect in store
            for (int i = 0; i < ChooseObjects.Length; i++)
            {
                if (ChooseObjects[i].activeSelf) ChooseObjects[i].SetActive(false);
            }

            // Active current ball effect :))
            ChooseObjects[Singleton<GameController>.Instance.IndexChooseHexagon].SetActive(true);
        }
        #endregion

        #region Playing
        /// <summary>
        /// The transparent overlay is turned on each time the playing panel opens and is turned off
        /// separately by the HideTransparentPlayUI event.
        /// </summary>
        private void OnShowPlayingUI()
        {
            print("Show play ui");
            PlayingPanel.SetActive(true);
            ShowTransparentUI();
        }

        private void OnHidePlayingUI()
        {
            PlayingPanel.SetActive(false);
        }

        public void HideTransparentUIWhenDie()
        {
            TransparentUI.SetActive(false);
        }
        public void ShowTransparentUI()
        {
            TransparentUI.SetActive(true);
        }
        #endregion


        #region UpdateUI Event

        /// <summary>
        /// The previous animation is stopped first, so two coroutines never increment currentScore
        /// at once. A rising score counts up; an equal or lower score, such as a reset to 0, is
        /// shown at once.
        /// </summary>
        private void OnUpdateScore(int point)
        {

            if (UpdateScoreCoroutine != null)
            {
                StopCoroutine(UpdateScoreCoroutine);
            }

            if (currentScore < point)
            {
                UpdateScoreCoroutine = StartCoroutine(UpdateScoreIE(point));
            }
            else
            {
                currentScore = point;
                ScorePlayingText.text = currentScore.ToString();

            }
        }

        private void OnUpdateBestScore(int point)
        {

            if (UpdateBestScoreCoroutine != null)
            {
                StopCoroutine(UpdateBestScoreCoroutine);
            }

            if (currentBestScore < point)
            {
                UpdateBestScoreCoroutine = StartCoroutine(UpdateBestScoreIE(point));
            }
            else
            {
                currentBestScore = point;
                BestScorePlayingText.text = currentBestScore.ToString();

            }
        }

        /// <summary>
        /// One star total is written to the playing, menu, pause and store texts so all four stay
        /// in step.
        /// </summary>
        private void OnUpdateStarCountPlay(int starCount)
        {
            StarCountTextPlaying.text = starCount.ToString();
            StarCountTextMenu.text = starCount.ToString();
            StarCountTextPause.text = starCount.ToString();
            StarCountTextStore.text = starCount.ToString();
        }

        /// <summary>
        /// The menu handlers set the text directly and also move the animation baseline.
        /// </summary>
        private void OnUpdateScoreMenu(int point)
        {
            ScoreMenuText.text = point.ToString();
            currentScore = point;
        }

        private void OnUpdateBestScoreMenu(int point)
        {
            BestScoreMenuText.text = point.ToString();
            currentBestScore = point;
        }
        #endregion

        #region IENumerator
        /// <summary>
        /// Each tick waits tweenTime divided by the gap, so the whole count takes about half a
        /// second. From 10 to 15 the gap is 5, giving a 0.1-second wait per step. The loop runs
        /// only while currentScore is below target, so the division is reached only when the gap is
        /// positive.
        /// </summary>
        IEnumerator UpdateScoreIE(int target)
        {
            float tweenTime = 0.5f;
            int steps = target - currentScore;

            ScorePlayingText.text = currentScore.ToString();

            while (currentScore < target)
            {
                yield return new WaitForSeconds(tweenTime / steps);
                currentScore++;
                ScorePlayingText.text = currentScore.ToString();
            }
        }

        /// <summary>
        /// Same count-up as UpdateScoreIE, applied to the best-score text and currentBestScore.
        /// </summary>
        IEnumerator UpdateBestScoreIE(int target)
        {
            float tweenTime = 0.5f;
            int steps = target - currentBestScore;

            BestScorePlayingText.text = currentBestScore.ToString();

            while (currentBestScore < target)
            {
                yield return new WaitForSeconds(tweenTime / steps);
                currentBestScore++;
                BestScorePlayingText.text = currentBestScore.ToString();
            }
        }
        #endregion

        /// <summary>
        /// Writes testPos and testPos2 positions, and several camera conversions of testPos, to the
        /// log.
        /// </summary>
        void TestCameraPos()
        {
            Camera cam = Camera.main;
            Debug.Log(testPos.transform.position);
            Debug.Log(cam.ScreenToViewportPoint(testPos.transform.position));
            Debug.Log(cam.WorldToScreenPoint(testPos.transform.position));
            Debug.Log(cam.WorldToViewportPoint(testPos.transform.position));
            Debug.Log(cam.ViewportToScreenPoint(testPos.transform.position));
            Debug.Log(cam.ViewportToWorldPoint(testPos.transform.position));

            Debug.Log(testPos2.transform.localPosition);
            Debug.Log(testPos2.transform.position);
        }


        /// <summary>
        /// The spawn point is the shape's world position with the camera's y subtracted, assigned
        /// as a world position under the canvas. The text colour comes from
        /// AssetsController.ParticleColors at the shape's IndexSprite. DOLocalMoveY moves the text
        /// to local y 120, not up by 120, while it grows and fades over one second.
        /// </summary>
        public void OnSetFloatTexting(Shape shape)
        {
            Camera cam = Camera.main;

            Vector3 screenPos = new Vector3(shape.TransformShape.position.x, shape.TransformShape.position.y - cam.transform.position.y, shape.TransformShape.position.z);

            Color pointColor = shape.ColorShape;


            float timeTween = 1f;
            float scaleSize = 1.5f;
            GameObject point = AssetsController.Instance.PointText.Spawn();

            point.transform.SetParent(Canvas.transform);


            point.transform.position = screenPos;

            // For compatibility
            point.transform.localScale = Vector3.one;

            point.GetComponent<Text>().color = Singleton<AssetsController>.instance.ParticleColors[shape.IndexSprite];
            point.transform.DOLocalMoveY(120, timeTween,false);
            point.transform.DOScale(new Vector3(scaleSize, scaleSize, 1), timeTween);
            point.GetComponent<Text>().DOFade(0, timeTween).SetEase(Ease.InExpo);
            StartCoroutine(RecycleTextPoint(point));

        }

        /// <summary>
        /// Returns the pooled object after CoroutineUtil.WaitForRealSeconds(1f), which matches the
        /// one-second tweens started for floating points.
        /// </summary>
        IEnumerator RecycleTextPoint(GameObject textGO)
        {
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1f));
            textGO.Recycle();
        }


        #region Playing Panel Pause Panel  

        /// <summary>
        /// Only posts Pause here; the pause panel itself opens when the ShowPauseUI event reaches
        /// OnShowPauseMenu.
        /// </summary>
        public void PausePlayingButtonClick()
        {
            EventDispatcher.Instance.PostEvent(EventID.Pause);

        

            SoundManager.instance.PlayButtonSound();
        }

        public void OnShowPauseMenu()
        {
           
            pauseUI.Show(false);
        }

        public void OnHidePauseMenu()
        {
            pauseUI.Hide();
        }

        public void ResumeButtonClick()
        {
            EventDispatcher.Instance.PostEvent(EventID.Resume);

            SoundManager.instance.PlayButtonSound();
        }

        public void RestartPauseButtonClick()
        {
            EventDispatcher.Instance.PostEvent(EventID.Restart);
            SoundManager.instance.PlayButtonSound();
        }

        /// <summary>
        /// The pause-menu sound button shares SoundButtonClick, so it also saves user data and
        /// updates both sprites.
        /// </summary>
        public void SoundPauseButtonClick()
        {
            SoundButtonClick();
        }

        public void HomePauseButtonClick()
        {
            EventDispatcher.Instance.PostEvent(EventID.GoHome);
            SoundManager.instance.PlayButtonSound();
        }


        #endregion

        #region Panels
        public void OnShowGameOver()
        {
            MenuPanel.SetActive(true);
            ScoreMenuText.text = ScoreMenuText.text;
        }

        public void OnHideGameOver()
        {

            print("Hide Menu UI");
            MenuPanel.SetActive(false);
        }

        /// <summary>
        /// The cover restarts from transparent black and fades to opaque over 0.5 seconds under the
        /// id fadeCoverTween.
        /// </summary>
        public void OnTweenCoverPanel()
        {
            //Chang sprite image color
            Color imageColor = Color.black;
            CoverPanel.GetComponent<Image>().color = new Color(imageColor.r, imageColor.g, imageColor.b, 0);
            CoverPanel.GetComponent<Image>().DOFade(1, 0.5f).SetId("fadeCoverTween");
        }

        /// <summary>
        /// Killing the tween by id first stops a running fade from raising alpha again after the
        /// reset to transparent.
        /// </summary>
        public void OnHideCoverPanel()
        {
            DOTween.Kill("fadeCoverTween");

            //Chang sprite image color
            Color imageColor = Color.black;
            CoverPanel.GetComponent<Image>().color = new Color(imageColor.r, imageColor.g, imageColor.b, 0);
        }



        #endregion

    }
}
