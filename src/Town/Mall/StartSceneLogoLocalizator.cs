/*
 * Swaps the logo SVG to match the device language and falls back to the English entry when the
 * lookup has none for that language. Localize reads the current language through
 * DPBaseLanguageChecker, while OnValidate reapplies the serialized language so the inspector shows
 * a preview.
 */
using DRATEREX.Base.Language;
using DRATEREX.Base.Language.Services;
using SVGImporter;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	public class StartSceneLogoLocalizator : MonoBehaviour
	{
		[Serializable]
		public class StartSceneLogoData
		{
			[SerializeField]
			private DPBaseLanguage logoLanguage;

			[SerializeField]
			private SVGAsset logoSVG;

			public DPBaseLanguage LogoLanguage
			{
				get
				{
					return logoLanguage;
				}
			}

			public SVGAsset LogoSVG
			{
				get
				{
					return logoSVG;
				}
			}
		}

		[SerializeField]
		private SVGRenderer logoRenderer;

		[SerializeField]
		private List<StartSceneLogoData> logoDataLookUp;

		/// <summary>
		/// Serialized so an editor preview language can be chosen; Localize overwrites it at
		/// runtime.
		/// </summary>
		[SerializeField]
		private DPBaseLanguage logoLanguage = DPBaseLanguage.English;

		public void Localize()
		{
			logoLanguage = DPBaseLanguageChecker.GetLanguage();
			ApplyLogo( logoLanguage );
		}

		private void OnValidate()
		{
			ApplyLogo( logoLanguage );
		}

		private void ApplyLogo( DPBaseLanguage language )
		{
			logoRenderer.vectorGraphics = GetLogoData( language ).LogoSVG;
		}

		private StartSceneLogoData GetLogoData( DPBaseLanguage logoLanguage )
		{
			// Find returns the first match, so duplicate entries for one language resolve to the
			// earliest.
			StartSceneLogoData currentLogoData = logoDataLookUp.Find( data => data.LogoLanguage == logoLanguage );
			if( currentLogoData == null )
			{
				// Returns null when neither the requested language nor English has an entry.
				currentLogoData = logoDataLookUp.Find( data => data.LogoLanguage == DPBaseLanguage.English );
			}

			return currentLogoData;
		}
	}
}
