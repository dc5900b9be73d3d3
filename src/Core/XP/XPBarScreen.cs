/*
 * A screen subclass whose HideXPBar switches the assigned XP bar object's active state.
 */
using UnityEngine;

namespace Core.XP
{
    public class XPBarScreen : UI.Screen
    {
        [SerializeField] private GameObject m_xpBar;

        protected void HideXPBar(bool hide)
        {
            m_xpBar.SetActive(!hide);
        }
    }
}
