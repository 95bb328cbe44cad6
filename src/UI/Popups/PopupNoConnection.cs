using Core.Utils;

namespace UI
{
    /// <summary>
    /// Tells the player there is no connection; the back key closes it.
    /// </summary>
    public class PopupNoConnection : PopupBase
    {
    }
}
