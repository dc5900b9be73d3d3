/*
 * Popup showing a localised connection message. Awake shows the default key, and Init can replace
 * it afterwards. Closing by button or by back reports 0 to the stored callback, if any, before
 * closing.
 */
using Core.Localisation;
using Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class PopupNoConnection : PopupBase
{
    private const int POP_UP_CLOSED = 0;
    private const string DEFAULT_MESSAGE = "PopupNoConnection.NoConnection";

    [SerializeField] private Text m_messageText;

    protected override void Awake()
    {
        base.Awake();
        Init(DEFAULT_MESSAGE);
    }

    public void Init(string key)
    {
        m_messageText.text = TextManager.Get(key);
    }

    public void OnClosePressed()
    {
        if (m_callback != null)
        {
            m_callback(POP_UP_CLOSED);
        }
        Close();
    }

    protected override void OnBackPressed()
    {
        OnClosePressed();
    }
}
