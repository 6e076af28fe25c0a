using UnityEngine;
using Xunit;

// The tests share one static engine, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine and a new player's data, with the scenes of example/Scenes.cs.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Scenes.Register();
    }
}
