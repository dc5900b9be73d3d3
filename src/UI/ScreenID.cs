/*
 * Screen identifiers; NONE marks no screen on the other side of a transition.
 */
namespace UI
{
    public enum ScreenID
    {
        NONE
    }
}
