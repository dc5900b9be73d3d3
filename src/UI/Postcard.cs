/*
 * Downloaded postcard view that reports button presses, together with its bundle address, to the
 * callback given in Init. Only the Continue paths destroy the postcard object.
 */
using UnityEngine;
using System;

namespace UI
{
	public class Postcard : Core.AssetDownload.DownloadedAsset
	{
	    const string CONTINUE_BUTTON_ID = "CONTINUE";
		
		Action<string, string> m_closedCallback;
		string m_url;

		/// <summary>
		/// Destroys the object and then calls the callback with a null button id.
		/// </summary>
		public void OnContinuePressed(){
			Destroy(gameObject);
			if(m_closedCallback != null) {
				m_closedCallback( m_url, null );
			}
		}

		/// <summary>
		/// Only the CONTINUE id destroys the object, but the callback gets every button id.
		/// </summary>
		public void OnButtonPressed(string buttonID){
			if(string.Compare(buttonID, CONTINUE_BUTTON_ID) == 0){
				Destroy(gameObject);
			}
			if(m_closedCallback != null) {
				m_closedCallback( m_url, buttonID );
			}
		}
		
		public void Init(string url, Action<string, string> closedCallback = null){
			m_closedCallback = closedCallback;
			m_url = url;
		}

	}
}
