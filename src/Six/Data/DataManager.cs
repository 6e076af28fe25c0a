/*
 * The serializable classes describe two JSON records: Data for the player's progress, and
 * DataSaveGame for a game in progress, which nests blocks and shapes and stores Unity vectors and
 * colors as plain Vector3Data and ColorData fields. DataManager, created on first use and then
 * shared, reads and writes each record under its own PlayerPrefs key. Both loads fall back to a
 * new object when the key is missing, and RemoveDataSavedGame deletes only the game record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Six.Data
{
    [Serializable]
    public class Data
    {
        public bool isDidTutData;
        public bool isBoughtNoAdsData;
        public int BestScoreData;
        public int StarsCollectedData;
        public int IndexChooseHexagonData;
        public List<int> UnlockListHexagonData;
    }

    [Serializable]
    public class DataSaveGame
    {
        public int CurrentScore;
        public int IndexRows;
        public Vector3Data CameraPosition;
        public Vector3Data HexagonPosition;
        public Vector3Data HexagonAngle;
        public List<DataBlock> BlockListData;
    }

    [Serializable]
    public class DataBlock
    {
        public int rows;
        public int cols;
        public Vector3Data BlockPos;
        public List<DataShape> ShapeList;
    }

    [Serializable]
    public class DataShape
    {
        public ShapeType Type;
        public Vector3Data LocalPos;
        public ColorData ColorShape;
        public Vector3Data Angle;
    }

    [Serializable]
    public class Vector3Data
    {
        public float x;
        public float y;
        public float z;
    }

    /// <summary>
    /// Has no alpha channel, so alpha is not saved.
    /// </summary>
    [Serializable]
    public class ColorData
    {
        public float r;
        public float g;
        public float b;
    }

    /// <summary>
    /// Keeps the player's data and the game in progress as JSON in PlayerPrefs.
    /// </summary>
    public class DataManager
    {
        private const string KEY_DATA = "SixData";
        private const string KEY_SAVED_GAME = "SixSavedGame";

        private static DataManager instance;

        /// <summary>
        /// Built on the first call and reused after; nothing here replaces or clears it.
        /// </summary>
        public static DataManager Instance()
        {
            if (instance == null)
                instance = new DataManager();
            return instance;
        }

        /// <summary>
        /// A new player gets skin 0, unlocked and chosen.
        /// </summary>
        public Data LoadData()
        {
            if (PlayerPrefs.HasKey(KEY_DATA))
                return JsonUtility.FromJson<Data>(PlayerPrefs.GetString(KEY_DATA));

            Data data = new Data();
            // Only the no-key path sets these; a stored record is returned as parsed, with no such
            // defaulting.
            data.IndexChooseHexagonData = 0;
            data.UnlockListHexagonData = new List<int> { 0 };
            return data;
        }

        public void SaveData(Data data)
        {
            PlayerPrefs.SetString(KEY_DATA, JsonUtility.ToJson(data));
        }

        /// <summary>
        /// Without a save, BlockListData is null: there is no game to resume.
        /// </summary>
        public DataSaveGame LoadDataSavedGame()
        {
            if (PlayerPrefs.HasKey(KEY_SAVED_GAME))
                return JsonUtility.FromJson<DataSaveGame>(PlayerPrefs.GetString(KEY_SAVED_GAME));
            // CurrentScore and IndexRows are 0 and the three Vector3Data fields are null as well,
            // so code that reads positions must check for a save first.
            return new DataSaveGame();
        }

        public void SaveDataSavedGame(DataSaveGame dataSaveGame)
        {
            PlayerPrefs.SetString(KEY_SAVED_GAME, JsonUtility.ToJson(dataSaveGame));
        }

        /// <summary>
        /// After this, LoadDataSavedGame returns a new object whose BlockListData is null.
        /// </summary>
        public void RemoveDataSavedGame()
        {
            PlayerPrefs.DeleteKey(KEY_SAVED_GAME);
        }
    }
}
