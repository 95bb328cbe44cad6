/*
 * Shows one quest as a UI widget with a description, progress on the first objective and the first
 * reward amount, and drives its intro, complete and outro animations. CreateMissionWidget
 * instantiates the prefab under a parent and calls Init, which fetches the UIAnimator that every
 * animation method needs. For a quest that is already complete, Init reports the reward. The end
 * of the complete animation raises MissionCompleteAnimationDone, which MissionHandler answers by
 * swapping. The outro runs an optional callback and then destroys the widget, while the swap
 * button goes through an Android video call when online.
 */
using Core.Audio;
using Core.Localisation;
using Core.Utils;
using Quests;
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Core.Events;
using EvrarioServer;
using Core.Analytics;

public class MissionWidget : BaseBehaviour
{
    private const string REWARD_FOR_SWAP_MISSION = "swap_mission";

    private const string MISSION_WIDGET_PREFAB = "Prefabs/Widgets/MissionWidget";

    private const string ANIM_INTRO = "Intro";
    private const string ANIM_OUTRO = "Outro";
    private const string ANIM_COMPLETE = "Complete";

    private Quest m_quest;
    private UIAnimator m_uiAnimator;

    [SerializeField]
    private Text m_descText = null;
    [SerializeField]
    private Text m_progressText = null;
    [SerializeField]
    private Text m_rewardText = null;


    public static MissionWidget CreateMissionWidget(Quest quest, Transform parent)
    {
        MissionWidget missionWidget = Instantiate(Resources.Load<GameObject>(MISSION_WIDGET_PREFAB), parent).GetComponent<MissionWidget>();
		missionWidget.Init(quest);

        UIEvents.SendMissionWidgetCreatedEvent();

        return missionWidget;
    }

    protected override void Awake()
    {
        base.Awake();

        // GetComponentsInChildren also returns this object's own transform but leaves out inactive
        // children. Every descendant with that name is hidden.
        foreach (Transform tr in transform.GetComponentsInChildren<Transform>())
        {
            Debug.Log("任务=" + tr.name);
            if (tr.name == "GameObject (1)")
            {
                tr.gameObject.SetActive(false);
            }
        }
    }

	protected override void OnDestroy()
	{
        base.OnDestroy();
	}

    protected override void OnDisable()
    {
        base.OnDisable();

        // If the widget is disabled while the Complete animation is current, the done event is
        // sent here so the handler still swaps the completed quest.
        if(m_uiAnimator.GetCurrentAnim() == ANIM_COMPLETE)
        {
            CompleteFinished();
        }
    }

    private void SendMissionCompleteAnalytic()
    {
        string questId = null == m_quest ? "no quest" : m_quest.Id;
        string questName = null == m_quest ? "no quest" : m_quest.Name;
        int reward = null == m_quest || null == m_quest.Rewards || m_quest.Rewards.Length == 0 ? 0 : m_quest.Rewards[0].Ammount;

        List<Dispatcher.Param> param = new List<Dispatcher.Param>();
        param.Add(new Dispatcher.Param("mission_id", questId));
        param.Add(new Dispatcher.Param("name", questName));
        param.Add(new Dispatcher.Param("amount", reward));
        param.Add(new Dispatcher.Param("reward_type", "coin"));
        Dispatcher.SendEvent("mission_complete", param.ToArray());
    }

    public void Init(Quest quest)
    {
        m_quest = quest;
        // Known quest names map to fixed Chinese descriptions. Any other name is shown as it is.
        if(m_quest.Name == "Collect 2 Coins in One Run")
        {
            m_descText.text = "在一次比赛中获得2枚金币";
        }else if (m_quest.Name == "Have 2 Enemies Chasing You")
        {
            m_descText.text = "两个敌人在追你";
        }
        else if (m_quest.Name == "Collect 25 Coins")
        {
            m_descText.text = "收集25枚金币";
        }
        else if (m_quest.Name == "Destroy 50 Enemies")
        {
            m_descText.text = "消灭50个敌人";
        }
        else if (m_quest.Name == "Survive For 10 Seconds")
        {
            m_descText.text = "幸存10秒钟";
        }
        else if (m_quest.Name == "Collect 3 Coins in One Run")
        {
            m_descText.text = "在一次比赛中获得3枚金币";
        }
        else if (m_quest.Name == "Collect 50 Coins")
        {
            m_descText.text = "收集50金币";
        }
        else if (m_quest.Name == "Destroy 100 Enemies")
        {
            m_descText.text = "消灭100个敌人";
        }
        else if (m_quest.Name == "Have 3 Enemies Chasing You")
        {
            m_descText.text = "3个敌人在追你";
        }
        else if (m_quest.Name == "Survive For 15 Seconds")
        {
            m_descText.text = "存活15秒";
        }
        else
        {
            m_descText.text = m_quest.Name;
        }
        Debug.Log("任务=" + m_descText.text);
        // Fetched here because the animation calls below all use it.
        m_uiAnimator = GetComponent<UIAnimator>();

        // A quest that is already complete when shown starts the complete animation. It then
        // reports its first reward amount, or 0, to analytics and through the MissionRewarded
        // event.
        if(m_quest.IsComplete)
        {
            DoCompleteAnimation();

            int reward = null == m_quest.Rewards || m_quest.Rewards.Length == 0 ? 0 : m_quest.Rewards[0].Ammount;

            SendMissionCompleteAnalytic();
            MissionEvents.SendMissionRewardedEventEvent(reward);
        }

        if(m_quest.IsNew)
        {
            DoIntroAnimation();
            // Cleared so a later widget for the same quest, such as one built after re-enabling,
            // skips the intro.
            m_quest.IsNew = false;
        }
        
        // For an accumulative objective, progress reads as accumulated/target, for example 3/25.
        // Without a progress text field, it is appended to the description as "Name (3/25)". Any
        // other objective hides the progress field.
        ObjectiveTargetValue firstObjective = m_quest.GetSubQuest(0).GetFirstObjectiveOfType<ObjectiveTargetValue>();

        if(null != firstObjective && firstObjective.IsAccumulative)
        {
            if (null != m_progressText)
            {
                // Set the progress value
                m_progressText.text = firstObjective.AccumulateValue.ToString() + "/" + firstObjective.TargetValue;
            }
            else
            {
                // Set the progress value
                m_descText.text += " (" + firstObjective.AccumulateValue + "/" + firstObjective.TargetValue + ")";
            }
        }
        else
        {
            if(null != m_progressText)
            {
                m_progressText.text = string.Empty;
                m_progressText.gameObject.SetActive(false);
            }
        }

        Reward[] rewards = quest.Rewards;
        // Only the first reward's amount is shown. With no rewards the text is left empty.
        if(rewards.Length > 0)
        {
           m_rewardText.text = rewards[0].Ammount.ToString();
        }
        else
        {
            m_rewardText.text = string.Empty;
        }
    }

    public void PressedSwapButton()
    {
        // Play the swap audio
        AudioManager.Instance.PlayOneShot("AUDIO_SFX_CONFIRM", 2, 1.0f);
        // When online, the Android activity is asked to show a video and is passed this object's
        // name. When offline, the no-connection popup opens with no callback.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Debug.Log("视频按钮PressedSwapButton" + transform.name);
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                unityActivity.Call("showVideo", transform.name);
            }
        }
        else
        {
            PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection", null);
        }
    }

    private void DoIntroAnimation()
    {
        m_uiAnimator.PlayAnimation(ANIM_INTRO);
    }

    public void DoOutroAnimation(Action callback = null)
    {
        // The caller's callback runs before OutroFinished destroys this widget.
        m_uiAnimator.PlayAnimation(ANIM_OUTRO, () =>
        {
            if(null != callback)
            {
                callback();
            }

            OutroFinished();
        });
    }

    private void DoCompleteAnimation()
    {
        m_uiAnimator.PlayAnimation(ANIM_COMPLETE, CompleteFinished);
    }

    private void CompleteFinished()
    {
        MissionEvents.SendMissionCompleteAnimationDoneEvent();
    }

    private void OutroFinished()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Sends the request that MissionHandler handles by recording the swap analytic and swapping
    /// the quest.
    /// </summary>
    public void SwapMissionVideoCallback()
    {
        MissionEvents.SendSwapMissionRequestEvent();
    }
}
