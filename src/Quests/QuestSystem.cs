using System.Collections.Generic;
using System.Linq;
using Core.Events;
using Core.Utils;
using Evrario;

namespace Quests
{
    /// <summary>
    /// Queues the quests from game settings on its first frame; starting a quest takes it out of the
    /// queue, resetting one puts it back.
    /// </summary>
    public class QuestSystem : MonoSingleton<QuestSystem>
    {
        private List<Quest> m_queuedQuests = new List<Quest>();
        private List<Quest> m_startedQuests = new List<Quest>();
        private System.Random m_random = new System.Random();

        public bool Active { get; private set; }

        private void Start()
        {
            m_queuedQuests.AddRange(MonoSingleton<GameSettingsManager>.Instance.GetGameSettings().questSettings.quests);
            Active = true;
            QuestEvents.SendQuestSystemActivatedEvent();
        }

        public Quest StartQuestByIndex(int index)
        {
            Quest quest = m_queuedQuests[index];
            m_queuedQuests.RemoveAt(index);
            m_startedQuests.Add(quest);
            return quest;
        }

        public Quest StartRandomQuest()
        {
            return StartQuestByIndex(m_random.Next(m_queuedQuests.Count));
        }

        public void ResetQuest(Quest quest)
        {
            ResetQuest(quest, m_queuedQuests.Count);
        }

        public void ResetQuest(Quest quest, int index)
        {
            quest.ClearProgress();
            m_startedQuests.Remove(quest);
            m_queuedQuests.Insert(index, quest);
        }

        public int GetQueuedQuestListCount()
        {
            return m_queuedQuests.Count;
        }

        public int GetActiveQuestCount()
        {
            return m_startedQuests.Count(quest => !quest.IsComplete);
        }

        public Quest GetActiveQuest(int index)
        {
            return m_startedQuests.Where(quest => !quest.IsComplete).ElementAt(index);
        }

        public int GetCompletedQuestCount()
        {
            return m_startedQuests.Count(quest => quest.IsComplete);
        }

        public Quest GetCompletedQuest(int index)
        {
            return m_startedQuests.Where(quest => quest.IsComplete).ElementAt(index);
        }
    }
}
