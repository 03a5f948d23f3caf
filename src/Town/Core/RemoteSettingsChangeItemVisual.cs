/*
 * Swaps an SVG renderer's graphic for the one configured for the current town season when the
 * component is initialized.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class RemoteSettingsChangeItemVisual : MonoBehaviour, IInitializeable
    {
        [System.Serializable]
        public class SeasonalVisualData
        {
            public TownSeason season;
            public SVGImporter.SVGAsset svgAsset;
        }

        [SerializeField]
        private SVGImporter.SVGRenderer targetRenderer;
        [SerializeField]
        private List<SeasonalVisualData> seasonalVisuals;

        public void Initialize()
        {
            var season = LinkerGameGlobalManager.CurrentSeason;
            SetSeasonalVisual(season);
        }

        /// <summary>
        /// Takes the first entry whose season matches; with no match, or a match with no asset, the
        /// renderer keeps its current graphic.
        /// </summary>
        private void SetSeasonalVisual(TownSeason season)
        {
            SVGImporter.SVGAsset asset = null;
            foreach (var item in seasonalVisuals)
            {
                if (item.season == season)
                {
                    asset = item.svgAsset;
                    break;
                }
            }

            if (asset != null)
            {
                targetRenderer.vectorGraphics = asset;
            }
        }
    }
}
