/*
 * Drives the mission menu the way a player would: StartMenu builds it and runs frames, Click
 * invokes a button's listeners, and Frames lets swaps and animations finish before the shown texts
 * and the saved current_quest_index are checked. Quests come in order by index and wrap after
 * index 9. Each test starts online with cleared prefs, so the quest at index 0 shows unless a test
 * stores another index before StartMenu.
 */
using System;
using System.Reflection;
using Core.Events;
using Core.Utils;
using Evrario;
using Quests;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    [Fact]
    public void MenuShowsFirstQuestWithItsReward()
    {
        StartMenu();

        Assert.Equal("在一次比赛中获得2枚金币", Shown("Desc"));
        Assert.Equal("50", Shown("Reward"));
        // The first quest shows no Progress text, while the quest at index 2 shows a count.
        Assert.Null(GameObject.Find("Progress"));
    }

    [Fact]
    public void SwapOnlineStartsNextQuestAndSavesIndex()
    {
        StartMenu();
        // Click only starts the swap. The frames let the old widget's outro end and the next
        // quest's widget fill in.
        Click("SwapButton");
        Frames();

        Assert.Equal("两个敌人在追你", Shown("Desc"));
        Assert.Equal(1, SaveDataManager.GetInt("current_quest_index", 0));
        // The event carries the outgoing quest's id, and an amount equal to its reward of 50.
        Assert.Contains("[event] mission_swap mission_id=quest_01 amount=50", m_output.ToString());
    }

    [Fact]
    public void SwapAfterTenthQuestWrapsToFirst()
    {
        SaveDataManager.SetInt("current_quest_index", 9);
        StartMenu();
        Assert.Equal("存活15秒", Shown("Desc"));

        Click("SwapButton");
        Frames();

        Assert.Equal("在一次比赛中获得2枚金币", Shown("Desc"));
        // A default of -1 keeps a missing key from passing as 0.
        Assert.Equal(0, SaveDataManager.GetInt("current_quest_index", -1));
    }

    [Fact]
    public void SwapOfflineOpensNoConnectionPopupThatBackCloses()
    {
        // Reachability is checked when the swap button is pressed, so no quest changes while
        // offline.
        Application.internetReachability = NetworkReachability.NotReachable;
        StartMenu();
        Click("SwapButton");

        // The popup shows without any frames run.
        Assert.Equal("无网络连接", Shown("Message"));
        Assert.Equal(1, PopupBase.NumPopupsActive());

        GeneralEvents.SendSystemBackPressedEvent();
        Frames();
        Assert.Null(GameObject.Find("Message"));
        // The back press only closes the popup, and the first quest stays.
        Assert.Equal("在一次比赛中获得2枚金币", Shown("Desc"));
    }

    [Fact]
    public void CompletedQuestPlaysCompleteThenRewardsAndSwaps()
    {
        int rewarded = 0;
        Action<int> onRewarded = amount => rewarded = amount;
        MissionEvents.MissionRewarded += onRewarded;
        SaveDataManager.SetInt("current_quest_index", 2);
        GameObject menu = StartMenu();
        Assert.Equal("0/25", Shown("Progress"));

        // A run away from the menu completes the quest.
        menu.SetActive(false);
        // Setting the objective straight to its target of 25 while the menu is hidden stands in
        // for a run. Reactivating the menu is what detects the completion.
        ObjectiveTargetValue objective = QuestSystem.Instance.GetActiveQuest(0).GetSubQuest(0).GetFirstObjectiveOfType<ObjectiveTargetValue>();
        objective.AccumulateValue = 25;
        menu.SetActive(true);
        // MissionEvents is static, so the handler is removed before any assert can fail and leave
        // it attached for later tests.
        MissionEvents.MissionRewarded -= onRewarded;

        Assert.Equal(100, rewarded);
        Assert.Contains("[event] mission_complete mission_id=quest_03 name=Collect 25 Coins amount=100 reward_type=coin", m_output.ToString());
        // Right after reactivation, the completed quest stays shown while its complete animation
        // plays. Only the frames swap it to index 3.
        Assert.Equal("收集25枚金币", Shown("Desc"));
        Frames();
        Assert.Equal("消灭50个敌人", Shown("Desc"));
        Assert.Equal(3, SaveDataManager.GetInt("current_quest_index", 0));
        // The same objective object is reset to 0 once its quest completes.
        Assert.Equal(0, objective.AccumulateValue);

        // Hidden again mid-completion, it still swaps, and one widget shows on return.
        menu.SetActive(false);
        // The objective is fetched again because the active quest is now the one at index 3.
        QuestSystem.Instance.GetActiveQuest(0).GetSubQuest(0).GetFirstObjectiveOfType<ObjectiveTargetValue>().AccumulateValue = 50;
        menu.SetActive(true);
        // Hiding the menu again before any frame runs must still let the swap finish during the
        // frames, without a second widget.
        menu.SetActive(false);
        Frames();
        menu.SetActive(true);
        Assert.Equal("幸存10秒钟", Shown("Desc"));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<MissionWidget>());
    }

    [Fact]
    public void MenuHiddenWhileQuestsStartShowsOneWidget()
    {
        // Unlike StartMenu, the menu has no canvas parent, and it is hidden before the first
        // frame, so quests start while it is inactive.
        GameObject menu = new GameObject("Menu");
        menu.AddComponent<MissionHandler>();
        menu.SetActive(false);
        Frames();
        menu.SetActive(true);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<MissionWidget>());
    }

    [Fact]
    public void RandomQuestsSwapToAnotherQueuedQuest()
    {
        MonoSingleton<GameSettingsManager>.Instance.GetGameSettings().questSettings.shouldQuestsBeRandom = true;
        StartMenu();
        string first = Shown("Desc");

        Click("SwapButton");
        Frames();

        Assert.NotEqual(first, Shown("Desc"));
        // Nine quests remain queued after the random swap.
        Assert.Equal(9, QuestSystem.Instance.GetQueuedQuestListCount());
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 2)]
    public void SwapCreatesNewWidgetAfterOutroOnlyWhenWaiting(bool waitForOutro, int widgetsRightAfterSwap)
    {
        GameObject menu = StartMenu();
        // Reflection sets the private flag that decides whether the new widget waits for the old
        // one's outro.
        typeof(MissionHandler).GetField("m_waitForOutro", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(menu.GetComponent<MissionHandler>(), waitForOutro);

        Click("SwapButton");
        // When waiting, only the outgoing widget exists right after the click. Otherwise the new
        // one appears beside it, making two, until the frames remove the old one.
        Assert.Equal(widgetsRightAfterSwap, UnityEngine.Object.FindObjectsOfType<MissionWidget>().Length);

        Frames();
        Assert.Single(UnityEngine.Object.FindObjectsOfType<MissionWidget>());
        Assert.Equal("两个敌人在追你", Shown("Desc"));
    }
}
