using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game has singletons and static events.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new game on empty player prefs, with what the game prints in m_output.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter m_output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(m_output);
        PlayerPrefs.DeleteAll();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.platform = RuntimePlatform.Android;
    }

    public void Dispose()
    {
        foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            UnityEngine.Object.DestroyImmediate(behaviour.gameObject);
        }
    }

    protected static void Frames()
    {
        for (int i = 0; i < 3; i++)
        {
            MonoBehaviour.RunFrame();
        }
    }

    /// <summary>
    /// The menu scene as the host builds it.
    /// </summary>
    protected static GameObject StartMenu()
    {
        GameObject menu = new GameObject("Menu");
        menu.transform.SetParent(new GameObject("Canvas").transform);
        menu.AddComponent<MissionHandler>();
        Frames();
        return menu;
    }

    protected static string Shown(string name)
    {
        return GameObject.Find(name)?.GetComponent<Text>().text;
    }

    protected static void Click(string name)
    {
        GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
    }
}
