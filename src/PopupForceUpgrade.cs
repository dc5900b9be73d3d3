/*
 * A PopupBase subclass with no members of its own.
 */
using Core.Utils;

public class PopupForceUpgrade : PopupBase
{
}
