/*
 * Serialized references for one A/B test row and its option items. It has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ABTestSelectionCell : MonoBehaviour
{
    [SerializeField] private GameObject m_prefabOption;
    [SerializeField] private Text m_testName;
    [SerializeField] private Transform m_optionItemRoot;
}
