/*
 * Exposes the most recently awoken GameMaster through the static instance.
 */
using UnityEngine;

public class GameMaster : MonoBehaviour
{
    public static GameMaster instance;

    private void Awake()
    {
        instance = this;
    }
}
