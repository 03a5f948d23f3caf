/*
 * A ScriptableObject that holds the SVGs for each wrapping paper type, one for the wall roll and
 * one for the table sheet. Instance loads the asset from the fixed resource path on first use.
 * GetWrappingPaperData returns the first entry that matches a type, or a default entry with null
 * SVGs when none does.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// Class for managing the different types of paper for gifts
    /// </summary>
    [CreateAssetMenu]
    public class WrappingPaperManager : ScriptableObject
    {
        private const string location = "Managers/WrappingPaperManager";

        static WrappingPaperManager instance;
        public static WrappingPaperManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = ResourceManager.GetObject<WrappingPaperManager> (WrappingPaperManager.location);
                }
                return instance;
            }
        }

        [SerializeField]
        private List<WrappingPaperData> listWrappingPaperData = new List<WrappingPaperData>();

        /// <summary>
        /// Searches the list on every call, and duplicate types resolve to the earliest entry.
        /// </summary>
        public static WrappingPaperData GetWrappingPaperData (Core.WrapEffectType paperType)
        {
            return Instance.listWrappingPaperData.Find( data => data.paperType == paperType );
        }       

        [System.Serializable]
        public struct WrappingPaperData
        {
            public DRATEREX.Town.Core.WrapEffectType paperType;
            public SVGImporter.SVGAsset wallPaperSvg;
            public SVGImporter.SVGAsset tablePaperSvg;
        }
    }
}
