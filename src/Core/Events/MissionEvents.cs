using System;

namespace Core.Events
{
    public static class MissionEvents
    {
        public static event Action MissionCompleteAnimationDone;
        public static event Action RequestedSwapMission;
        public static event Action<int> MissionRewarded;

        public static void SendMissionCompleteAnimationDoneEvent()
        {
            MissionCompleteAnimationDone?.Invoke();
        }

        public static void SendSwapMissionRequestEvent()
        {
            RequestedSwapMission?.Invoke();
        }

        public static void SendMissionRewardedEventEvent(int amount)
        {
            MissionRewarded?.Invoke(amount);
        }
    }
}
