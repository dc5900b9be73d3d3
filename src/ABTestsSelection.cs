/*
 * Serialized references for an A/B test selection screen: a cell prefab and its container, an
 * analytics-recording indicator, action controls, and a text listing client test names. No logic
 * is present.
 */
using UnityEngine;
using UnityEngine.UI;

public class ABTestsSelection : MonoBehaviour
{
    [SerializeField] private GameObject m_prefabSelectionCell;
    [SerializeField] private Transform m_cellContainers;

    [SerializeField] private Text m_recordAnalyticsText;
    [SerializeField] private Image m_recordAnalyticsBackground;
    [SerializeField] private Button m_doneButton;
    [SerializeField] private Text m_actionText;

    /// <summary>
    /// Groups the action buttons so they can be shown or hidden as one object.
    /// </summary>
    [SerializeField] private GameObject m_buttonsGroup;
    [SerializeField] private Text m_allClientABTestNames;
}
