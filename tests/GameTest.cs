using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as example/ starts it, on empty prefs in a file of the test's own.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

    public void Dispose() => File.Delete(prefs);

    /// <summary>Starts scene 0 as a new process would, saves the given progress over the first
    /// launch's defaults, and runs into Main until its menu intro has ended.</summary>
    protected void Launch(params (string key, object value)[] saved)
    {
        Begin();
        foreach (var (key, value) in saved)
        {
            if (value is int number) PlayerPrefs.SetInt(key, number);
            else PlayerPrefs.SetFloat(key, (float)value);
        }
        Host.Run(2.9f);
    }

    /// <summary>Starts scene 0 as a new process would: the scripts' static state as it begins.</summary>
    protected void Begin()
    {
        GameController.gameState = GameController.GameState.MENU;
        AdsController.isRewardedVideoSuccess = false;
        UnityEngine.Random.InitState(7);
        Scenes.Start(prefs);
    }

    protected static GameController Game => GameController.instance;
    protected static GameObject Find(string name) => Host.Find(name);
    protected static string Text(string name) => Find(name).GetComponent<Text>().text;
    protected static Block BlockAt(int row, int index) => Find("Row" + row).transform.GetChild(index).GetComponent<Block>();
    protected static void Click(string name) => Assert.True(Host.Click(name), name + " should be on screen");

    protected static void StartRun()
    {
        Click("Play");
        Host.Run(0.4f);
    }

    /// <summary>Steps frames until the condition holds, at most for that many seconds.</summary>
    protected static void Until(Func<bool> condition, float seconds = 60)
    {
        for (int i = 0; i < seconds / 0.02f && !condition(); i++) Host.Step();
        Assert.True(condition());
    }

    /// <summary>Drops a booster prefab into the BoosterManager, as InstantiateBooster places one.</summary>
    protected static GameObject Drop(int kind, float x, float y)
    {
        var booster = UnityEngine.Object.Instantiate(BoosterManager._instance.boosters[kind]);
        booster.transform.parent = BoosterManager._instance.transform;
        booster.transform.localPosition = new Vector3(x, y, 0);
        return booster;
    }
}
