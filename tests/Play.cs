using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh engine with example/'s scenes and a seeded Random, as the game is played
/// from its start.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        Engine.Reset();
        PauseMenu.GameIsPause = false;
        Scenes.Register();
        UnityEngine.Random.InitState(1);
    }

    protected static PlayerManager Manager => PlayerManager.Instance;

    protected static IEnumerable<T> All<T>() => Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null);

    protected static T Find<T>() => All<T>().FirstOrDefault();

    /// <summary>Loads the game scene and runs its first frame.</summary>
    protected static HeroControl StartGame()
    {
        SceneManager.LoadScene(1);
        Engine.Step();
        return Find<HeroControl>();
    }

    protected static void Key(KeyCode key)
    {
        Input.PressKey(key);
        Engine.Step();
    }

    protected static void NoErrors() => Assert.Empty(Engine.Errors);
}

public static class Hierarchy
{
    public static IEnumerable<GameObject> Children(this Transform t) => Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject);
    public static bool CompareTag(this GameObject o, string tag) => o.tag == tag;
}
