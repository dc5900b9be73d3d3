/*
 * Popup whose close handler just calls PopupBase.Close.
 */
using Core.Utils;

public class PopUpSettings : PopupBase
{
    public void OnClosePressed()
    {
        Close();
    }
}
