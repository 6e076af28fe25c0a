/*
 * Runs one falling-block game session as a singleton: it applies physics and frame settings,
 * subscribes to dispatcher events for taps, pause, resume, restart and death, and moves through
 * the Menu, Playing, Pause and GameOver states. Blocks of shape rows are stacked downward under
 * the player hexagon, and the ground is moved under the newest block. Every few rows an
 * achievement star is placed. Tapping a shape recycles it and adds score. Progress (best score,
 * stars, chosen hexagon, unlocks) and a snapshot of the running game are saved on pause, quit and
 * game over, and Start reloads them so a saved game resumes where it stopped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DemoObserver;

using System.Linq;
using EVROVIA.Six;
using UnityEngine.SceneManagement;
using Six.Data;
using DG.Tweening;

public class GameController : Singleton<GameController>
{
    /// <summary>
    /// Physics tuning, first-fill row count and colour cycle settings read by InitSetting,
    /// AddNewBlockInList and the Block constructor.
    /// </summary>
    [SerializeField] private SettingConfig SettingGame;
    [SerializeField] private FollowCamera FollowCameraController;
    [SerializeField] private GameObject ground;
    [SerializeField] private GameObject Hexagon;
    [SerializeField] private GameObject StarAchievement;
    [SerializeField] private GameObject TrophyPanel;
    [SerializeField] private GameObject ParticleTrophy;
    /// <summary>
    /// Rows the opening stack must reach before InitBlocksWhenStart stops adding blocks; copied
    /// from the settings in InitSetting.
    /// </summary>
    private int countRowFirstInit;
    /// <summary>
    /// Running total of rows added by AddNewBlockInList, including restored blocks; reset only for
    /// a fresh start.
    /// </summary>
    private int countRowGenerated;
    /// <summary>
    /// Number handed to the next achievement marker; reset to 1 on every InitGame.
    /// </summary>
    private int indexAchievement;

    [SerializeField] private Color BackGroundColor;
    [SerializeField] TextTutorialPos TextTutorial;

    [Header("Data")]
    public bool IsDidTut;
    public int Score;
    public int BestScore;
    public bool IsBoughtNoAds;
    public List<Block> BlocksList;
    public int StarsCollected;
    /// <summary>
    /// Row counter that decides where achievements appear and is passed to each new Block; it wraps
    /// after a full colour cycle.
    /// </summary>
    public int IndexRows;
    public int IndexChooseHexagon;

    public List<int> UnlockListHexagon;

    /// <summary>
    /// Gates input and transitions: taps are accepted in Playing and GameOver, stars only in
    /// Playing, and Pause, Resume and Die check it before acting.
    /// </summary>
    private StateGameType StateGame;
    /// <summary>
    /// True when Start found a stored block list; death and restart clear it so the next InitGame
    /// builds a new stack.
    /// </summary>
    private bool HasSavedGame = false;
    private DataSaveGame oldDataSavedGame;

    private int roundPlayed;
    private bool isCreateTutorialBlocks = false;
    /// <summary>
    /// Kept in a field so the tap handler is held as a single delegate instance.
    /// </summary>
    private System.Action<UnityEngine.Component, object> _OnClickShapeRef;
    
    public enum StateGameType
    {
        Menu,
        Playing,
        GameOver,
        Pause
    }

    /// <summary>
    /// Fixes the singletons and creates the data manager before anything reads them, then applies
    /// settings and subscribes to events so handlers exist before Start posts any UI event.
    /// </summary>
    protected void Awake()
    {
        Singleton<GameController>.FixSingleton();
        Singleton<EVROVIA.Six.UIManager>.FixSingleton();
        Singleton<AssetsController>.FixSingleton();

        DataManager.Instance();

        InitSetting();
        RegisterEvents();
    }


    private void InitSetting()
    {
        // One finger at a time, so a tap resolves to a single shape.
        Input.multiTouchEnabled = false;
        QualitySettings.antiAliasing = 4;
        Application.targetFrameRate = 60;
        // Stronger than Unity's default gravity of -9.81, so the hexagon falls faster.
        Physics2D.gravity = new Vector2(0, -12f);
        Physics2D.defaultContactOffset = SettingGame.MinPenetration;
        Physics2D.baumgarteTOIScale = SettingGame.BaumgarteTime;
        this.countRowFirstInit = SettingGame.CountRowFirstInit;
    }

    private void RegisterEvents()
    {
        // Tap events carry the tapped Shape as the payload, so the cast assumes every ClickShape
        // poster sends a Shape.
        _OnClickShapeRef = (sender, param) =>
        {
            this.OnClickShape((Shape)param);
        };

        EventDispatcher.Instance.RegisterListener(EventID.ClickShape, _OnClickShapeRef);

        EventDispatcher.Instance.RegisterListener(EventID.EnterDieTrigger, (sender, param) =>
        {
            this.OnDieTrigger();
        });

        EventDispatcher.Instance.RegisterListener(EventID.Play, (sender, param) =>
        {
            this.Play();
        });

        EventDispatcher.Instance.RegisterListener(EventID.Pause, (sender, param) =>
        {
            this.Pause();
        });

        EventDispatcher.Instance.RegisterListener(EventID.Resume, (sender, param) =>
        {
            this.Resume();
        });

        EventDispatcher.Instance.RegisterListener(EventID.GoHome, (sender, param) =>
        {
            this.GoHomeWhenPause();
        });

        EventDispatcher.Instance.RegisterListener(EventID.Restart, (sender, param) =>
        {
            this.RestartGame();
        });
    }

    /// <summary>
    /// Clears every listener on the shared dispatcher, not only the ones added in RegisterEvents.
    /// </summary>
    private void UnRegisterEvents()
    {
        EventDispatcher.Instance.ClearAllListener();
    }

    // Use this for initialization
    void Start()
    {
        // Services are set up before LoadData, because LoadData and the lines below read the
        // service's user data.
        Singleton<ServicesManager>.FixSingleton();
        Singleton<ServicesManager>.Instance.InitServices(false, false, false); 

        Singleton<ServicesManager>.FixSingleton();
        Time.timeScale = 1f;
        Singleton<AssetsController>.Instance.Init();
        Singleton<EVROVIA.Six.UIManager>.Instance.Init();

        roundPlayed = 0;

        this.LoadData();
        this.LoadSavedGame();
        this.ShowMenuUI();
        this.LoadFullAds();
        this.LoadAndShowBanner();

        StartCoroutine(InitServices());
        // Keeps the hexagon still while the menu shows; InitHexagon sets gravity back to 1 when
        // play starts.
        Hexagon.GetComponent<Rigidbody2D>().gravityScale = 0f;

        GlobalData PlayerData = Singleton<ServicesManager>.Instance.userData;
        Singleton<EVROVIA.Six.UIManager>.Instance.userData = PlayerData;
        Singleton<EVROVIA.Six.UIManager>.Instance.SetSoundState();

         Singleton<EVROVIA.Six.UIManager>.Instance.PlayButtonClick();
    }

    private void LoadFullAds()
    {
        if (!IsBoughtNoAds)
        {
        }
    }

    private void ShowFullAds()
    {
       
    }

    public void ActiveNoads()
    {
        IsBoughtNoAds = true;
        SaveData();
    }

    public void LoadAndShowBanner()
    {
        if (!IsBoughtNoAds)
        {
         
        }
    }


    IEnumerator InitServices()
    {
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Copies persisted progress into the public fields. The unlock list is copied, so later edits
    /// do not change the loaded data object.
    /// </summary>
    public void LoadData()
    {
        Data tmpData = DataManager.Instance().LoadData();
        IsDidTut = tmpData.isDidTutData;
        IsBoughtNoAds = tmpData.isBoughtNoAdsData;
        BestScore = tmpData.BestScoreData;
        StarsCollected = tmpData.StarsCollectedData;
        IndexChooseHexagon = tmpData.IndexChooseHexagonData;
        UnlockListHexagon = new List<int>(tmpData.UnlockListHexagonData);

        GlobalData PlayerData = Singleton<ServicesManager>.Instance.userData;
        // The service's money value overrides the locally stored star count, so the two stay in
        // step; TakeStar increments both.
        StarsCollected = PlayerData.Money;

        // When the tutorial is not done, the flag starts false, and the first InitBlocksWhenStart
        // builds the tutorial blocks once and then sets it true.
        if (IsDidTut == false)
        {
            this.isCreateTutorialBlocks = false;
        }
        else
        {
            this.isCreateTutorialBlocks = true;
        }
    }

    /// <summary>
    /// A snapshot counts as present only when its block list is non-null. Its score is loaded even
    /// when there is no snapshot, so the menu can show the last score.
    /// </summary>
    public void LoadSavedGame()
    {
        this.HasSavedGame = false;
        oldDataSavedGame = DataManager.Instance().LoadDataSavedGame();

        if (oldDataSavedGame.BlockListData != null)
            this.HasSavedGame = true;

        this.Score = oldDataSavedGame.CurrentScore;
    }

    private void ShowMenuUI()
    {
        this.StateGame = StateGameType.Menu;
        EventDispatcher.Instance.PostEvent(EventID.ShowMenuUI);
        EventDispatcher.Instance.PostEvent(EventID.UpdateBestScoreMenuUI, this.BestScore);
        EventDispatcher.Instance.PostEvent(EventID.UpdateScoreMenuUI, this.Score);
        EventDispatcher.Instance.PostEvent(EventID.UpdateStarCountPlay, StarsCollected);
    }

    /// <summary>
    /// Writes long-lived progress only; the in-game snapshot is written separately by
    /// SaveDataSavedGame.
    /// </summary>
    public void SaveData()
    {
        Data tmpData = new Data();
        tmpData.isBoughtNoAdsData = this.IsBoughtNoAds;
        tmpData.isDidTutData = this.IsDidTut;
        tmpData.BestScoreData = this.BestScore;
        tmpData.StarsCollectedData = this.StarsCollected;
        tmpData.IndexChooseHexagonData = this.IndexChooseHexagon;
        tmpData.UnlockListHexagonData = new List<int>(UnlockListHexagon);
        DataManager.Instance().SaveData(tmpData);
    }

    /// <summary>
    /// Snapshots the running game: the camera and hexagon transforms, then each block's size and
    /// position, and each shape's type, local position, RGB colour (alpha is not stored) and world
    /// Euler angles. The result is the exact shape InitGame reads back.
    /// </summary>
    public void SaveDataSavedGame()
    {
        Debug.Log("SaveDataSavedGame");
        Transform tmpCamera = null;
        if (FollowCameraController != null)
        {
            tmpCamera = FollowCameraController.GetComponent<Transform>();
        }

        DataSaveGame tmpData = new DataSaveGame();
        tmpData.CurrentScore = this.Score;
        tmpData.IndexRows = IndexRows;
        tmpData.CameraPosition = new Vector3Data
        {
            x = tmpCamera.position.x,
            y = tmpCamera.position.y,
            z = tmpCamera.position.z
        };
        tmpData.HexagonPosition = new Vector3Data
        {
            x = Hexagon.transform.position.x,
            y = Hexagon.transform.position.y,
            z = Hexagon.transform.position.z
        };
        tmpData.HexagonAngle = new Vector3Data
        {
            x = Hexagon.transform.eulerAngles.x,
            y = Hexagon.transform.eulerAngles.y,
            z = Hexagon.transform.eulerAngles.z
        };
        tmpData.BlockListData = new List<DataBlock>();
        for (int i = 0; i < this.BlocksList.Count; i++)
        {
            DataBlock tmpBlock = new DataBlock();
            tmpBlock.rows = this.BlocksList[i].rows;
            tmpBlock.cols = this.BlocksList[i].cols;
            tmpBlock.BlockPos = new Vector3Data
            {
                x = this.BlocksList[i].BlockPos.x,
                y = this.BlocksList[i].BlockPos.y,
                z = this.BlocksList[i].BlockPos.z,
            };
            tmpBlock.ShapeList = new List<DataShape>();
            for (int j = 0; j < this.BlocksList[i].ShapesList.Count; j++)
            {
                DataShape tmpShape = new DataShape();
                tmpShape.Type = this.BlocksList[i].ShapesList[j].Type;
                tmpShape.LocalPos = new Vector3Data
                {
                    x = this.BlocksList[i].ShapesList[j].TransformShape.localPosition.x,
                    y = this.BlocksList[i].ShapesList[j].TransformShape.localPosition.y,
                    z = this.BlocksList[i].ShapesList[j].TransformShape.localPosition.z,
                };
                tmpShape.ColorShape = new ColorData
                {
                    r = this.BlocksList[i].ShapesList[j].ColorShape.r,
                    g = this.BlocksList[i].ShapesList[j].ColorShape.g,
                    b = this.BlocksList[i].ShapesList[j].ColorShape.b,
                };
                tmpShape.Angle = new Vector3Data
                {
                    x = this.BlocksList[i].ShapesList[j].TransformShape.eulerAngles.x,
                    y = this.BlocksList[i].ShapesList[j].TransformShape.eulerAngles.y,
                    z = this.BlocksList[i].ShapesList[j].TransformShape.eulerAngles.z,
                };
                tmpBlock.ShapeList.Add(tmpShape);
            }
            tmpData.BlockListData.Add(tmpBlock);
        }
        DataManager.Instance().SaveDataSavedGame(tmpData);
    }

    //for Play game
    public void InitGame()
    {
    
        if (HasSavedGame)
        {
           
            Debug.Log("Have save game");
            indexAchievement = 1;
            InitBlocksWhenStart(oldDataSavedGame);
            InitHexagon(oldDataSavedGame);
            InitCamera(oldDataSavedGame);
            InitData(oldDataSavedGame);
        }
        else
        {
       
            Debug.Log("Dont have save game");
            indexAchievement = 1;
            this.IndexRows = 0;
            InitBlocksWhenStart();
            Debug.Log("After init block");
            InitHexagon();
            Debug.Log("after init hexagon");
            InitCamera();
            Debug.Log("after init camera");
            InitData();
            Debug.Log("after init data");
            // On a fresh start, every UI Text whose content is exactly "TAP!" is given a fixed
            // replacement string, and every other Text produces an error log entry.
            UnityEngine.UI.Text[] sceneTexts = GameObject.FindObjectsOfType<UnityEngine.UI.Text>();
            for (int i = 0; i < sceneTexts.Length; i++)
            {
                if (sceneTexts[i].text == "TAP!")
                {
                    sceneTexts[i].text = "点击！";
                }
                else
                {
                    Debug.LogError("cc");
                }
            }
        }
        this.StateGame = StateGameType.Playing;
        EventDispatcher.Instance.PostEvent(EventID.ShowPlayUI);
        Debug.Log("After init");
    }

  

    /// <summary>
    /// Restores the saved score or starts at 0, then pushes it to the in-play score display.
    /// </summary>
    private void InitData(DataSaveGame _oldData = null)
    {
        if (_oldData != null)
        {
            this.Score = _oldData.CurrentScore;
        }
        else
        {
            this.Score = 0;
        }
        EventDispatcher.Instance.PostEvent(EventID.UpdateScoreUI, Score);
    }


    /// <summary>
    /// Restored blocks are created in saved order with their saved positions, and IndexRows comes
    /// straight from the snapshot. A fresh start keeps adding blocks until countRowGenerated
    /// reaches countRowFirstInit, so at least one block exists whenever that setting is positive,
    /// which InitHexagon needs.
    /// </summary>
    private void InitBlocksWhenStart(DataSaveGame _oldData = null)
    {
        if (_oldData != null)
        {
            IndexRows = _oldData.IndexRows;

            for (int i = 0; i < _oldData.BlockListData.Count; i++)
            {
                this.CreateNewBlock(_oldData.BlockListData[i]);
            }
        }
        else
        {
            IndexRows = 0;
            countRowGenerated = 0;
            while (countRowGenerated < this.countRowFirstInit)
            {
                // The tutorial pair adds 2 rows (two blocks of height 1). Every later block adds 3
                // or 4 rows, so the stack can overshoot the target by up to 3 rows.
                if (!this.isCreateTutorialBlocks)
                {
                    this.isCreateTutorialBlocks = true;
                    this.CreateBlockTutorial();
                }
                else
                {
                    this.CreateNewBlock();
                }
            }
        }
    }


    void InitHexagon(DataSaveGame _oldData = null)
    {
        Hexagon.SetActive(true);
        // Sprite is chosen from the current IndexChooseHexagon, which is assumed to be a valid
        // index into the asset list.
        ChooseSpriteHexagon();
        if (_oldData != null)
        {
            Hexagon.transform.position = new Vector3 (_oldData.HexagonPosition.x, _oldData.HexagonPosition.y, _oldData.HexagonPosition.z);
            Hexagon.transform.eulerAngles = new Vector3(_oldData.HexagonAngle.x, _oldData.HexagonAngle.y, _oldData.HexagonAngle.z);
            Hexagon.GetComponent<Rigidbody2D>().isKinematic = false;
            Hexagon.GetComponent<Rigidbody2D>().gravityScale = 1f;
        }
        else
        {
            // Places the hexagon on top of the first block: half the block's height (0.5 units per
            // row) plus an allowance, halved. A 1-row tutorial block gives (0.5 + 1.2) / 2 = 0.85
            // above its centre; a 3-row block gives 1.35.
            float heightAllowance = 1.2f;
            Block firstBlock = this.BlocksList[0];
            Vector3 positionHexagon = firstBlock.TransformBlock.position + new Vector3(0f, (0.5f * firstBlock.rows + heightAllowance) / 2f, 0f);
            Hexagon.transform.position = positionHexagon;
            Hexagon.transform.eulerAngles = UnityEngine.Vector3.zero;
            Hexagon.GetComponent<Rigidbody2D>().isKinematic = false;
            Hexagon.GetComponent<Rigidbody2D>().gravityScale = 1f;
           
        }
    }

    public void ChooseSpriteHexagon ()
    {
        Hexagon.GetComponent<SpriteRenderer>().sprite = Singleton<AssetsController>.Instance.HexagonList[IndexChooseHexagon];
    }

    /// <summary>
    /// Re-enables camera following, which Die and RestartGame turn off, and resets the background
    /// colour before positioning.
    /// </summary>
    void InitCamera(DataSaveGame _oldData = null)
    {
        var cam = FollowCameraController.GetComponent<Camera>();
        FollowCameraController.enabled = true;
        cam.backgroundColor = BackGroundColor;
        if (_oldData != null)
        {
            cam.transform.position = new Vector3(_oldData.CameraPosition.x, _oldData.CameraPosition.y, _oldData.CameraPosition.z);
        }
        else
        {
            // Default view for a new game: 2 units up and 10 back from the origin.
            cam.transform.position = new Vector3(0f, 2f, -10f);
        }
    }

    //remove all blocks
    public void ClearBlocksList()
    {
        if (this.BlocksList.Count > 0)
        {
            int i = this.BlocksList.Count;
            while (i > 0)
            {
                this.BlocksList[i - 1].SetRecycle();
                i--;
            }
            this.BlocksList.Clear();
        }

    }

    /// <summary>
    /// Removes every achievement marker in the scene, so nothing from the finished round stays
    /// behind.
    /// </summary>
    void ClearAchievement()
    { 
       AchievementControl[] arrObj = GameObject.FindObjectsOfType<AchievementControl>();
        for (int i = 0; i < arrObj.Length; i++)
            arrObj[i].Destroy();
    }

    /// <summary>
    /// Writes a 2D int array to the console, one row per log line, with values separated by spaces.
    /// </summary>
    void LogArray(int[,] array)
    {
        for (int row = 0; row < array.GetLength(0); row++)
        {
            string tmpRow = string.Empty;
            for (int col = 0; col < array.GetLength(1); col++)
            {
                tmpRow += " " + array[row,col];

            }
            UnityEngine.Debug.Log(tmpRow);
        }
    }
    
    //Create blocks in first
    void CreateBlockTutorial()
    {
        Block block = null;

        int blockWidth = 5;

        int blockHeight = 1;

        block = new Block(blockHeight, blockWidth, this.SettingGame,IndexRows);
        block.AddShapeWithTypeIntoBlock(ShapeType.HORIZONTAL5);
        this.AddNewBlockInList(block);
        ShapesTutorial.Add(BlocksList[0].ShapesList[0].TransformShape);
        
        block = new Block(blockHeight, blockWidth, this.SettingGame, IndexRows);
        block.AddShapeWithTypeIntoBlock(ShapeType.HORIZONTAL2);
        block.AddShapeWithTypeIntoBlock(ShapeType.HORIZONTAL3);
        this.AddNewBlockInList(block);
        ShapesTutorial.Add(BlocksList[1].ShapesList[0].TransformShape);
        ShapesTutorial.Add(BlocksList[1].ShapesList[1].TransformShape);

        // Reset so that the first queued shape is the text's target.
        countTutorial = 0;
        TextTutorial.gameObject.SetActive(true);
        TextTutorial.Target = ShapesTutorial[countTutorial];
        TextTutorial.isFollow = true;
    }


    int countTutorial;
    [SerializeField] List<Transform> ShapesTutorial;
    /// <summary>
    /// Called on each tap while the tutorial is unfinished, whichever shape was tapped. With three
    /// queued shapes, taps 1 and 2 move the text to the next shape and tap 3 hides it and sets
    /// IsDidTut, which is saved with the next SaveData.
    /// </summary>
    public void AddCountTutorial()
    {
        if (countTutorial < ShapesTutorial.Count - 1)
        {
            countTutorial++;
            TextTutorial.Target = ShapesTutorial[countTutorial];
        }
        else
        {
            TextTutorial.isFollow = false;
            TextTutorial.gameObject.SetActive(false);
            this.IsDidTut = true;
        }
    }

    //create New Block
    public void CreateNewBlock(DataBlock dataBlock = null)
    {
        if (dataBlock != null)
        {
            Block blockHasData = new Block(dataBlock.rows, dataBlock.cols, this.SettingGame, IndexRows);
            blockHasData.SetLocalPosition(new Vector3(dataBlock.BlockPos.x, dataBlock.BlockPos.y, dataBlock.BlockPos.z));
            blockHasData.AddShapeListIntoBlock(dataBlock);
            this.AddNewBlockInList(blockHasData, true);
        }
        else
        {
            Block block = null;

            int blockWidth = 5;

            int blockHeight = UnityEngine.Random.Range(3, 5);

            block = new Block(blockHeight, blockWidth, this.SettingGame, IndexRows);
            block.AddFullRandomShapeIntoBlock();
            this.AddNewBlockInList(block);
        }
    }

    /// <summary>
    /// Stacks a block under the previous one, moves the ground below it and advances the row
    /// counter. Restored blocks keep their own positions and skip the counter and achievement
    /// steps, because IndexRows already came from the snapshot.
    /// </summary>
    void AddNewBlockInList(Block newBlock, bool hasData = false)
    {
        if (this.BlocksList == null)
        {
            this.BlocksList = new List<Block>();
        }
        if (this.BlocksList.Count == 0) //first block in list
        {
            if (!hasData)
            {
                newBlock.SetLocalPosition(Vector3.zero);      
            }
        }
        else
        {
            
            Block lastBlock = this.BlocksList[this.BlocksList.Count - 1]; //get block at last position
            int lastBlockRows = lastBlock.rows;
            if (!hasData)
            {
                // Centres are half the summed heights apart: a 4-row block at y 0 followed by a
                // 3-row block puts the new one at y = -0.5 * (4 + 3) / 2 = -1.75.
                newBlock.SetLocalPosition(lastBlock.TransformBlock.position - new Vector3(0f, 0.5f * (lastBlockRows + newBlock.rows) / 2f, 0f));
            }
        }
        this.BlocksList.Add(newBlock);
        newBlock.BlockListController = this;
        this.countRowGenerated += newBlock.rows;
        // Ground sits below the newest block: for 3 rows and groundSize 1 it is (1.5 + 1) / 2 =
        // 1.25 under the block centre.
        Vector3 positionGround = newBlock.TransformBlock.position - new Vector3(0f, (0.5f * newBlock.rows + groundSize)/ 2f, 0f);
        ground.transform.position = positionGround;


        if (hasData)
            return;

        // An achievement appears when the row counter crosses a multiple of DistanceAchievement.
        // With IndexRows 8 and a 4-row block, 8 % 10 = 8 and 12 % 10 = 2; since 8 > 2, the
        // boundary at 10 was crossed.
        int currentDistance = IndexRows % DistanceAchievement;
        IndexRows += newBlock.rows;
        int nextDistance = IndexRows % DistanceAchievement;
        if (currentDistance > nextDistance)
        {
            CreateAchievementInBlock(newBlock);

        }
        // Wraps the counter after one full colour cycle (RowsPerColor times the colour count) so
        // it stays within that range.
        if (IndexRows > SettingGame.RowsPerColor*SettingGame.GameColors.Length)
        {
            IndexRows -= (SettingGame.RowsPerColor * SettingGame.GameColors.Length);
        }
    }

    // Remove this block from this list
    public void RemoveThisBlockFromList(Block block)
    {
        BlocksList.Remove(block);
    }

    /// <summary>
    /// A time scale of 0 means the game was paused (including after going home from pause), so Play
    /// resumes. Otherwise it starts a round via InitGame, which loads the snapshot if one exists.
    /// </summary>
    void Play()
    {
        UnityEngine.Debug.Log("Play");
        // menu resume
        if (Time.timeScale == 0)
        {
            UnityEngine.Debug.Log("Resume");
            this.Resume();
            EVROVIA.Six.SoundManager.instance.PlayButtonSound();

        }
        else
        {
            UnityEngine.Debug.Log("New game");
            this.InitGame();
            UnityEngine.Debug.Log("Init done");
            EventDispatcher.Instance.PostEvent(EventID.HideMenuUI);
            EventDispatcher.Instance.PostEvent(EventID.ShowPlayUI);
            EventDispatcher.Instance.PostEvent(EventID.UpdateScoreUI, this.Score);
            EventDispatcher.Instance.PostEvent(EventID.UpdateBestScoreUI, this.BestScore);

            EVROVIA.Six.SoundManager.instance.PlayStartSound();

            Singleton<ServicesManager>.Instance.SendLogPlay(GameID.HexaFall);
        }
    }



    /// <summary>
    /// Snapshots the game while the state is still Playing, because SaveCurrentGame only writes the
    /// snapshot in that state. It then freezes time and shows the pause screen.
    /// </summary>
    void Pause()
    {
        if (this.StateGame == StateGameType.Playing)
        {
            this.SaveCurrentGame();
            this.StateGame = StateGameType.Pause;
            Time.timeScale = 0;
            EventDispatcher.Instance.PostEvent(EventID.ShowPauseUI);
        }

    }
    /// <summary>
    /// Marks the round over so that Pause and Die ignore it, and deletes the stored snapshot so the
    /// next Play starts fresh. After clearing the board, time scale is set to 1 before the delayed
    /// calls, because Invoke runs on scaled time and would never fire while paused.
    /// </summary>
    void RestartGame()
    {
        this.StateGame = StateGameType.GameOver;
        FollowCameraController.enabled = false;
        Hexagon.SetActive(false);
        this.HasSavedGame = false;
        DataManager.Instance().RemoveDataSavedGame();
        EventDispatcher.Instance.PostEvent(EventID.HidePauseUI);
        this.roundPlayed++;
        this.ClearBlocksList();
        this.ClearAchievement();
        this.ShowFullAds();
        Time.timeScale = 1f;
        this.TweenCoverPanel();
        Invoke("HideCoverPanel", 0.5f);
        Invoke("Play", 0.5f);
    }
    /// <summary>
    /// Handles the two states a resume can come from. Pause unfreezes time and hides the pause
    /// screen. Menu hides the menu and enters play without rebuilding the board.
    /// </summary>
    void Resume()
    {
        if (this.StateGame == StateGameType.Pause)
        {
            this.StateGame = StateGameType.Playing;
            Time.timeScale = 1f;
            EventDispatcher.Instance.PostEvent(EventID.HidePauseUI);
        }
        if (this.StateGame == StateGameType.Menu)
        {
            EventDispatcher.Instance.PostEvent(EventID.HideMenuUI);
            Time.timeScale = 1f;
            this.StateGame = StateGameType.Playing;
        }
    }

    /// <summary>
    /// Returns to the menu but leaves time frozen and the state at Pause, so a later Play takes the
    /// resume branch.
    /// </summary>
    void GoHomeWhenPause()
    {
        EventDispatcher.Instance.PostEvent(EventID.HidePauseUI);
        this.ShowMenuUI();
    }
    /// <summary>
    /// Runs 3 seconds after Die. It saves progress, including any new best score, clears the board
    /// and shows the game-over screen with the final and best scores.
    /// </summary>
    void GameOver()
    {
        this.roundPlayed++;
        this.SaveData();
        EventDispatcher.Instance.PostEvent(EventID.HideCoverUI);
        this.ClearBlocksList();
        this.ClearAchievement();
        EVROVIA.Six.SoundManager.instance.PlayEndGameAndBackSound();
        this.ShowFullAds();
        GameObject.FindObjectOfType<GameOverUI>().Show(this.Score, this.BestScore);

        Singleton<ServicesManager>.Instance.SendLogGameOver(GameID.HexaFall);
    }

    /// <summary>
    /// Taps still count in GameOver, so shapes tapped during the 3-second delay before GameOver
    /// still score. Menu and Pause taps are ignored.
    /// </summary>
    void OnClickShape(Shape shape)
    {
        if(StateGame != StateGameType.Playing && StateGame != StateGameType.GameOver)
        {
            return;
        }

        if (!IsDidTut)
        {
            this.AddCountTutorial();
        }

        shape.SetRecycle();
        this.AddScore();
        this.PlayParticleExplosion(shape);
        this.PlayParticlePointText(shape);
        EVROVIA.Six.SoundManager.instance.PlayTapWoodSound();
        
    }

    /// <summary>
    /// Plays the shape's burst effect and returns its object to the pool 1.5 seconds later.
    /// </summary>
    void PlayParticleExplosion(Shape shape)
    {

      GameObject go = ShapeTypeUtil.PlayParticleShape(shape);

        StartCoroutine(Recycle(go));
    }

    void PlayParticlePointText(Shape shape)
    {
        EventDispatcher.Instance.PostEvent(EventID.PlayParticlePointUI,shape);
    }

    /// <summary>
    /// Waits in scaled time, so a pause also delays the recycling.
    /// </summary>
    IEnumerator Recycle(GameObject go)
    {
        yield return new WaitForSeconds(1.5f);
        go.Recycle();
    }

    /// <summary>
    /// Each tap is worth 5 points. The best score is raised live as soon as it is passed; it is
    /// persisted on the next SaveData.
    /// </summary>
    private void AddScore()
    {
        this.Score += 5;
        if (this.BestScore < this.Score)
        {
            this.BestScore = this.Score;
            EventDispatcher.Instance.PostEvent(EventID.UpdateBestScoreUI, this.BestScore);
        }
        EventDispatcher.Instance.PostEvent(EventID.UpdateScoreUI, this.Score);
    }

    void OnDieTrigger()
    {
        Die();
    } 

    /// <summary>
    /// Acts only once per round, because the state leaves Playing at once. It stops the camera,
    /// schedules GameOver after 3 seconds and deletes the snapshot so a finished round cannot be
    /// resumed.
    /// </summary>
    void Die()
    {
        if (this.StateGame == StateGameType.Playing)
        {
            this.StateGame = StateGameType.GameOver;
            this.HasSavedGame = false;
            FollowCameraController.enabled = false;
            Invoke("GameOver", 3f);
            DataManager.Instance().RemoveDataSavedGame();
            EVROVIA.Six.SoundManager.instance.PlayGameoverSound();
            EventDispatcher.Instance.PostEvent(EventID.HideTransparentPlayUI);
        }
    }

    /// <summary>
    /// Tweens the camera background over 1 second to the RGB complement of BackGroundColor, keeping
    /// alpha: (0.2, 0.4, 0.6) becomes (0.8, 0.6, 0.4). It also asks every shape to reverse its
    /// colour.
    /// </summary>
    void FadeColor()
    {
        var cam = FollowCameraController.GetComponent<Camera>();
        Color backgroundColorDest = new Color(1 - BackGroundColor.r, 1 - BackGroundColor.g, 1 - BackGroundColor.b, BackGroundColor.a);
        DG.Tweening.DOTween.To(() => { return cam.backgroundColor; }, (Color x) => { cam.backgroundColor = x; }, backgroundColorDest, 1);
        for (int i = 0; i < BlocksList.Count; i++)
        {
            for (int j = 0; j < BlocksList[i].ShapesList.Count; j++)
            {
                BlocksList[i].ShapesList[j].SetReverseColor();
            }
        }
    }

    void TweenCoverPanel()
    {
        EventDispatcher.Instance.PostEvent(EventID.TweenCoverUI);
    }

    void HideCoverPanel()
    {
        EventDispatcher.Instance.PostEvent(EventID.HideCoverUI);
    }

    /// <summary>
    /// Offset used when placing the ground under the newest block, in row-height units.
    /// </summary>
    private int groundSize = 1;
    /// <summary>
    /// Rows between achievement markers, used in AddNewBlockInList.
    /// </summary>
    private int DistanceAchievement = 10;
    /// <summary>
    /// Places a marker at x = -2, half the block's height below its centre (1 unit for 4 rows), and
    /// numbers it with the running indexAchievement.
    /// </summary>
    void CreateAchievementInBlock(Block block)
    {
        GameObject go = GameObject.Instantiate(AssetsController.Instance.AchievementPrefab);
        Vector3 localPosition = new Vector3(-2f, block.BlockPos.y - 0.5f * block.rows/2, block.BlockPos.z);
        go.transform.localPosition = localPosition;
        go.GetComponent<AchievementControl>().Init(indexAchievement);
        indexAchievement++;
    }

    /// <summary>
    /// Stars are collected only while playing, so stars touched after death are ignored.
    /// </summary>
    public void TakeStar(GameObject starGO)
    {
        if (StateGame != StateGameType.Playing)
        {
            return;
        }
        this.PlayTweenStarAchievement(starGO);
    }

    /// <summary>
    /// Hides the world star and flies an on-screen copy to the trophy panel with a 1-second spin
    /// and move. On arrival the trophy particle is shown, but the star is counted, saved to the
    /// user data and announced only if the state is still Playing.
    /// </summary>
    void PlayTweenStarAchievement (GameObject StarAchievementWorld)
    {
        StarAchievement.SetActive(true);
        StarAchievement.transform.position = new Vector3(StarAchievementWorld.transform.position.x,
            StarAchievementWorld.transform.position.y-  Camera.main.transform.position.y, StarAchievementWorld.transform.position.z);
        StarAchievementWorld.SetActive(false);
        Vector3 targetPointUI = this.TrophyPanel.transform.position;
        Vector3 targetPointParticle = targetPointUI;
        // The particle is placed at a fixed z of -3 over the panel position.
        targetPointParticle.z = -3f;

        float eulerAnglesNow = this.StarAchievement.transform.eulerAngles.z;
        eulerAnglesNow += 360;
      
        float animationDuration = 1.0f;
        this.StarAchievement.transform.DORotate(new Vector3(0f, 0f, eulerAnglesNow), animationDuration, RotateMode.FastBeyond360);
        this.StarAchievement.transform.DOMove(targetPointUI, animationDuration).OnComplete(()=>
        {
            StarAchievement.SetActive(false);
            ParticleTrophy.SetActive(true);
            if (StateGame != StateGameType.Playing)
            {
                return;
            }
            ParticleTrophy.transform.position = targetPointParticle;
            // The particle system is cleared and restarted so repeated stars replay it from the
            // start.
            ParticleTrophy.GetComponent<ParticleSystem>().Clear();
            ParticleTrophy.GetComponent<ParticleSystem>().Simulate(0.0f);
            ParticleTrophy.GetComponent<ParticleSystem>().Play();
            // Counts the star both locally and in the service's money, so LoadData's override at
            // the next start reads the same total.
            StarsCollected++;
            Singleton<ServicesManager>.Instance.userData.Money ++;
            Singleton<ServicesManager>.Instance.SaveUserData();
            EventDispatcher.Instance.PostEvent(EventID.UpdateStarCountPlay, StarsCollected);
            EVROVIA.Six.SoundManager.instance.PlayTakeStarSound();
        });
    } 

    void DisableParticle()
    {
        ParticleTrophy.SetActive(false);
    }

    #region SAVE DATA WHEN PAUSE
    /// <summary>
    /// Unity sends quit and background events here. The snapshot is written only mid-round, but
    /// progress is always saved.
    /// </summary>
    protected void OnApplicationQuit()
    {
        this.SaveCurrentGame();
    }

    protected void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            this.SaveCurrentGame();
        }
    }

    private void SaveCurrentGame()
    {
        if (this.StateGame == StateGameType.Playing)
        {
            this.SaveDataSavedGame();
        }
        SaveData();
    }

    #endregion

    public void TestSaveData()
    { 
        this.CreateNewBlock();
    }

    public Color Color1;
    public Color Color2;
    public Color Color1_2;
    public Gradient abc;
}
