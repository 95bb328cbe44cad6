/*
 * Keeps one MissionWidget on screen for the current quest and replaces that quest when a swap is
 * requested or when the widget finishes its completion animation. The widget is built in OnEnable
 * if the quest system is already active, or later through the QuestSystemActivated event, and it
 * is destroyed in OnDisable. Each swap resets the current quest and starts another one. The new
 * quest is picked at random or by a saved index that advances and wraps around the queued quest
 * list. A completed quest stays current so its widget can play the complete animation, and the end
 * of that animation raises the event that triggers the next swap.
 */
using UnityEngine;
using Core.Utils;
using Quests;
using Core.Events;
using System.Collections.Generic;
using Core.Analytics;
using EvrarioObjects;

public class MissionHandler : BaseBehaviour
{
    private Quest m_currentQuest;
    private MissionWidget m_widget;

    /// <summary>
    /// When true, the replacement widget is created only after the old one finishes its outro. When
    /// false, the new widget is created while the old one is still animating out.
    /// </summary>
    [SerializeField]
    private bool m_waitForOutro = false;
    /// <summary>
    /// Optional parent for created widgets. The handler's own transform is used when this is unset.
    /// </summary>
    [SerializeField]
    private Transform m_overrideParentTransform = null;


    protected override void Awake()
    {
        base.Awake();

        MissionEvents.MissionCompleteAnimationDone += HandleCurrentMissionCompletedAnimationFinished;
        MissionEvents.RequestedSwapMission += HandleSwapMissions;
        QuestEvents.QuestSystemActivated += QuestSystemInitialized;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        MissionEvents.MissionCompleteAnimationDone -= HandleCurrentMissionCompletedAnimationFinished;
        MissionEvents.RequestedSwapMission -= HandleSwapMissions;
        QuestEvents.QuestSystemActivated -= QuestSystemInitialized;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Handles the case where the quest system came up before this object was enabled.
        // Otherwise QuestSystemInitialized does the setup when the system activates.
        if(QuestSystem.Instance.Active)
        {
            Init();
        }
    }

    protected override void OnDisable()
    {
        // Init rebuilds the widget on the next enable, so a disabled handler holds no widget.
        // SwapMission relies on this null to skip all widget work.
        if (null != m_widget)
        {
            Destroy(m_widget.gameObject);
            m_widget = null;
        }
    }

    private void QuestSystemInitialized()
    {
        // While disabled, OnEnable does the setup.
        if (isActiveAndEnabled)
        {
            Init();
        }
    }

    private void Init()
    {
        GetCurrentQuest();

        if (null != m_currentQuest)
        {
            Transform parent = null != m_overrideParentTransform ? m_overrideParentTransform : transform;
            m_widget = MissionWidget.CreateMissionWidget(m_currentQuest, parent);
        }
    }

    private void GetCurrentQuest()
    {
        QuestSystem questSystem = QuestSystem.Instance;

        Quest quest = null;
        // With no active and no completed quests, a new quest is started and marked IsNew so the
        // widget plays its intro. Otherwise the first active quest is used. The first completed
        // quest is shown only when none is active.
        if (questSystem.GetActiveQuestCount() <= 0 && questSystem.GetCompletedQuestCount() <= 0)
        {
            if(ShouldQuestsBeRandom())
            {
                quest = questSystem.StartRandomQuest();
            }
            else
            {
                quest = questSystem.StartQuestByIndex(GetCurrentMissionIndex());
            }

            if(null != quest)
            {
                quest.IsNew = true;
            }
        }
        else if (questSystem.GetActiveQuestCount() > 0)
        {
            quest = questSystem.GetActiveQuest(0);
        }
        else
        {
            quest = questSystem.GetCompletedQuest(0);
        }

        m_currentQuest = quest;
    }

    public void HandleSwapMissions()
    {
        SendSwapMissionAnalytic();
        SwapMission();
    }

    public void HandleCurrentMissionCompletedAnimationFinished()
    {
        SwapMission();
    }

    private bool ShouldQuestsBeRandom()
    {
        GameSettings settings = MonoSingleton<Evrario.GameSettingsManager>.Instance.GetGameSettings();
        // A missing settings object or missing questSettings falls back to ordered mode.
        if (null != settings && null != settings.questSettings && settings.questSettings.shouldQuestsBeRandom)
        {
            return true;
        }

        return false;
    }

    private int GetCurrentMissionIndex()
    {
        return SaveDataManager.GetInt("current_quest_index", 0);
    }

    private int IncreaseCurrentMissionIndex()
    {
        int index = GetCurrentMissionIndex();

        index++;

        // Last one, reset
        if(index >= QuestSystem.Instance.GetQueuedQuestListCount())
        {
            index = 0;
        }

        SaveDataManager.SetInt("current_quest_index", index);

        return index;
    }

    private void SwapMission()
    {
        QuestSystem questSystem = QuestSystem.Instance;

        Quest newQuest = null;

        // In random mode the new quest is started before the old one is reset. In ordered mode the
        // old quest is first reset with the index it was started from. Then the saved index
        // advances and the quest at the new index is started.
        if (ShouldQuestsBeRandom())
        {
            newQuest = questSystem.StartRandomQuest();
            questSystem.ResetQuest(m_currentQuest);
        }
        else
        {
            questSystem.ResetQuest(m_currentQuest, GetCurrentMissionIndex());
            IncreaseCurrentMissionIndex();
            newQuest = questSystem.StartQuestByIndex(GetCurrentMissionIndex());
        }

        newQuest.IsNew = true;
        m_currentQuest = newQuest;

        // Disabled, there is no widget: OnEnable builds one for the new quest.
        if (null == m_widget)
        {
            return;
        }

        if(m_waitForOutro)
        {
            // The callback runs before the old widget destroys itself, so m_widget keeps pointing
            // at the old widget until the outro ends.
            m_widget.DoOutroAnimation(() =>
            {
                Transform parent = null != m_overrideParentTransform ? m_overrideParentTransform : transform;
                m_widget = MissionWidget.CreateMissionWidget(newQuest, parent);
            });
        }
        else
        {
            m_widget.DoOutroAnimation();
            Transform parent = null != m_overrideParentTransform ? m_overrideParentTransform : transform;
            m_widget = MissionWidget.CreateMissionWidget(newQuest, parent);
        }
    }

    private void SendSwapMissionAnalytic()
    {
        // This is called before SwapMission, so it reports the quest being swapped away. The
        // amount is that quest's first reward, or 0 when it has none.
        string questId = null == m_currentQuest ? "no quest" : m_currentQuest.Id;
        int amount = null != m_currentQuest && null != m_currentQuest.Rewards && m_currentQuest.Rewards.Length > 0 ? m_currentQuest.Rewards[0].Ammount : 0;

        List<Dispatcher.Param> param = new List<Dispatcher.Param>();
        param.Add(new Dispatcher.Param("mission_id", questId));
        param.Add(new Dispatcher.Param("amount", amount));
        Dispatcher.SendEvent("mission_swap", param.ToArray());
    }
}
