using System;

namespace Core.Events
{
    public static class GeneralEvents
    {
        public static event Action SystemBackPressed;

        public static void SendSystemBackPressedEvent()
        {
            SystemBackPressed?.Invoke();
        }
    }
}
