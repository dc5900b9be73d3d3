/*
 * Shows an on/off switch with a text label and keeps its own on/off state. Config sets that state
 * and snaps the animation to the matching pose without calling back. Each press flips the state,
 * plays the transition animation and then passes the new state to the optional callback.
 */
using System;
using Core.Utils;
using UnityEngine.UI;

public class GDPRToggleBox : BaseBehaviour
{
	private const string ANIM_TOGGLEOFF = "ToggleOff";
	private const string ANIM_TOGGLEON = "ToggleOn";
	private const string ANIM_ON = "On";
	private const string ANIM_OFF = "Off";

	[UnityEngine.SerializeField]
    TimeScaleIndependentAnimation m_toggle;

	[UnityEngine.SerializeField]
    Text m_descBox;

	bool m_status;

	Action<bool> m_pressedCallback;
	
	public GDPRToggleBox() 
	{
	}
	
	public void Config(bool isToggleOn, string text, Action<bool> pressedCallback)
	{
		m_status = isToggleOn;
		m_descBox.text = text;
		m_pressedCallback = pressedCallback;

		if(m_status)
		{
			m_toggle.Play(ANIM_ON);
		}
		else
		{
			m_toggle.Play(ANIM_OFF);
		}
	}

	public void OnTogglePressed()
	{
		m_status = !m_status;

		if(m_status)
		{
			m_toggle.Play(ANIM_TOGGLEON);
		}
		else
		{
			m_toggle.Play(ANIM_TOGGLEOFF);
		}

		if(m_pressedCallback != null)
		{
			m_pressedCallback(m_status);
		}
	}

	public bool GetStatus()
	{
		return m_status;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}
}
