/*
 * Loads palettes of type T from a palette server and picks one for a level index, switching to the
 * color-blind palette when that saved setting is on. Init subscribes to new-player events and
 * fetches at once, and each new player triggers another fetch. A fetch replaces the list and the
 * server, then waits for GetPaletteSuccess to fill the list in the server's order, so GetPalette
 * returns null until that callback arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Evrario;
using LanneVik;
using Core.Utils;

namespace Evrario
{
	public abstract class PaletteManager<T> : MonoSingleton<PaletteManager<T>>, PaletteServer.IDelegate where T : PaletteBase
	{
		protected PaletteManager() { }

		const float DARKER_OFFSET = .85f;
		const string COLOR_BLIND_CLIENT_ID = "ColorBlind";
		PaletteServer m_paletteServer;
		List<T> m_palettes;
		T m_colorBlindPalette;

		protected override void Init()
		{
			Evrario.Utils.EvrarioEvents.NewPlayer += HandleNewPlayer;

			FetchPalettes();
		}

		void HandleNewPlayer(Player player)
		{
			FetchPalettes();
		}

		public void FetchPalettes()
		{
			m_palettes = new List<T>();
			m_paletteServer = new PaletteServer(this);
			m_paletteServer.GetPalettes(typeof(T));
		}

		public T GetPalette(int paletteIndex)
		{
			if (m_palettes != null && m_palettes.Count > 0)
			{
				// Returns null if no loaded palette had the color-blind client ID.
				if (SaveDataManager.GetBool("COLOR_BLIND_ON", false))
					return m_colorBlindPalette;
				GameSettings gameSettings = MonoSingleton<GameSettingsManager>.Instance.GetGameSettings();
				// Levels are grouped into blocks of changePaletteEveryXLevels, and the block
				// number wraps around the list. For example, with 5 levels per block, index 12
				// gives subLvl 2, then 10, then block 2, which wraps to 0 when there are 2
				// palettes.
				int subLvl = paletteIndex % gameSettings.paletteGameSettings.changePaletteEveryXLevels;
				paletteIndex -= subLvl;
				paletteIndex /= gameSettings.paletteGameSettings.changePaletteEveryXLevels;
				while (paletteIndex >= m_palettes.Count)
					paletteIndex -= m_palettes.Count;
				paletteIndex = Mathf.Clamp(paletteIndex, 0, m_palettes.Count - 1);
				return m_palettes[paletteIndex];
			}
			else
				return null;
		}

		#region PaletteServer.IDelegate
		public void GetPaletteSuccess(Evrario.ResponseObjectHandler objHandler)
		{
			int numColorPalettes = objHandler.GetNumHits();
			PaletteOrder helperObj = objHandler.GetHelperObject<PaletteOrder>();
			m_palettes.Clear();
			for (int i = 0; i < numColorPalettes; i++)
			{
				string id = helperObj.orderedPaletteIDs[i];
				T palette = objHandler.GetHit<T>(id);
				m_palettes.Add(palette);
				if (palette.clientID == COLOR_BLIND_CLIENT_ID)
					m_colorBlindPalette = palette;
			}
		}

		public void GetPaletteFail(Hashtable error)
		{
		}
		#endregion

		public Color GetColorFromHex(string val, bool makeDarker = false)
		{
			if (!string.IsNullOrEmpty(val))
			{
				if (val.Substring(0, 1) != "#")
					val = "#" + val;
				Color color;
				if (ColorUtility.TryParseHtmlString(val, out color))
				{
					if (makeDarker)
					{
						// Moving 85% of the way from black scales each RGB channel to 85%, so pure
						// red 1.0 becomes 0.85.
						color = Color.Lerp(Color.black, color, DARKER_OFFSET);
					}
					return color;
				}
			}
			// Empty input or an unparsable string gives a random color rather than an error.
			return Random.ColorHSV();
		}
	}
}
