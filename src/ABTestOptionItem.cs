/*
 * A selectable A/B test option row. It shows its option code as its label. When tapped, it reports
 * that code to a callback supplied by the caller and turns its background green.
 */
using UnityEngine;
using UnityEngine.UI;

public class ABTestOptionItem : MonoBehaviour
{
    [SerializeField] private Image m_background;
    [SerializeField] private Text m_text;

    private string m_code;
    private System.Action<string> m_selectedAction;

    /// <summary>
    /// This must run before OnSelected, which invokes the stored callback without checking it for
    /// null.
    /// </summary>
    public void Initialise(string code, System.Action<string> selectedAction)
    {
        m_code = code;
        m_selectedAction = selectedAction;
        m_text.text = m_code;
    }

    public void OnSelected()
    {
        // The callback fires before the highlight. Select only colours this item; it never clears
        // the highlight on other items.
        m_selectedAction(m_code);
        Select();
    }

    public void Deselect()
    {
        m_background.color = Color.white;
    }

    public void Select()
    {
        m_background.color = Color.green;
    }
}
