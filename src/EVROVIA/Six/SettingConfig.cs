/*
 * Serializes tuning numbers and a five-color palette into an asset; values saved in the asset
 * replace these initializers when Unity loads it.
 */
using UnityEngine;

namespace EVROVIA.Six
{
    /// <summary>
    /// Game settings asset; the initializers are the defaults.
    /// </summary>
    public class SettingConfig : ScriptableObject
    {
        public float MinPenetration = 0.01f;
        public float BaumgarteTime = 0.75f;
        public int CountRowFirstInit = 20;
        public int RowsPerColor = 10;
        public Color[] GameColors = new Color[]
        {
            new Color(0.96f, 0.62f, 0.45f),
            new Color(0.98f, 0.84f, 0.45f),
            new Color(0.55f, 0.82f, 0.58f),
            new Color(0.45f, 0.72f, 0.92f),
            new Color(0.75f, 0.58f, 0.88f)
        };
    }
}
