using System.Linq;

namespace Quests
{
    public class Reward
    {
        public int Ammount;
    }

    public class ObjectiveTargetValue
    {
        public bool IsAccumulative;
        public int TargetValue;
        // Reported by the gameplay.
        public int AccumulateValue;
    }

    public class SubQuest
    {
        public ObjectiveTargetValue[] Objectives;

        public T GetFirstObjectiveOfType<T>() where T : class
        {
            return Objectives.OfType<T>().FirstOrDefault();
        }
    }

    public class Quest
    {
        public string Id;
        public string Name;
        public Reward[] Rewards;
        public SubQuest[] SubQuests;
        public bool IsNew;

        public bool IsComplete => SubQuests.All(sub => sub.Objectives.All(o => o.AccumulateValue >= o.TargetValue));

        public SubQuest GetSubQuest(int index)
        {
            return SubQuests[index];
        }

        public void ClearProgress()
        {
            foreach (SubQuest sub in SubQuests)
            {
                foreach (ObjectiveTargetValue objective in sub.Objectives)
                {
                    objective.AccumulateValue = 0;
                }
            }
        }
    }
}
