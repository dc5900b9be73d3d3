/*
 * Shows or hides the background by switching the active state of the GameObject this component
 * sits on.
 */
using UnityEngine;
using Core.Utils;


public class BackgroundManager : MonoSingleton<BackgroundManager> 
{



		protected override void Init ()
		{
				
		}

		public void TurnBackgroundOn()
		{
				gameObject.SetActive(true);	
		}

		public void TurnBackgroundOff()
		{
				gameObject.SetActive(false);	
		}



}
