/*
 * Stores a list of SVG decoration visuals in an asset, along with collider size and offset entries
 * that each carry an index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Marked Serializable so Unity can store and edit a list of these inside the asset.
    /// </summary>
    [Serializable]
    public class AnimalDecorationOverrideColldier
    {
        public int Index;
        public Vector2 Size;
        public Vector2 Offset;
    }

    [CreateAssetMenu]
    public class AnimalDecorationList : ScriptableObject
    {
        public List<SVGImporter.SVGAsset> Visuals { get { return visuals; } }

        [SerializeField]
        List<SVGImporter.SVGAsset> visuals;
        public List<AnimalDecorationOverrideColldier> OverrideColliders { get { return overrideColliders; } }

        [SerializeField]
        List<AnimalDecorationOverrideColldier> overrideColliders;
    }
}
