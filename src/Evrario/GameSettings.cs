using Quests;

namespace EvrarioObjects
{
    public class GameSettings
    {
        public QuestSettings questSettings;
        public GDPRSettings gdpr;
    }

    public class QuestSettings
    {
        public bool shouldQuestsBeRandom;
        public Quest[] quests;
    }

    public class GDPRSettings
    {
        public bool allowNoConsent;
    }
}
