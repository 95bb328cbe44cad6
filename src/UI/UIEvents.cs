using System;

namespace UI
{
    public static class UIEvents
    {
        public static event Action MissionWidgetCreated;
        public static event Action GDPRPopupDisplayed;
        public static event Action GDPRPopupClosed;

        public static void SendMissionWidgetCreatedEvent()
        {
            MissionWidgetCreated?.Invoke();
        }

        public static void SendGDPRPopupDisplayed()
        {
            GDPRPopupDisplayed?.Invoke();
        }

        public static void SendGDPRPopupClosed()
        {
            GDPRPopupClosed?.Invoke();
        }
    }
}
