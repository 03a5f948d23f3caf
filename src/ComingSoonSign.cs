/*
 * Shows a language-specific SVG on a sign. It uses the device language at startup, and the
 * language chosen in the inspector whenever the component is edited in the editor. Entries come
 * from a serialized list, with the English entry as the fallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DRATEREX.Base.Language;
using DRATEREX.Base.Language.Services;

using SVGImporter;

public class ComingSoonSign : MonoBehaviour
{
    /// <summary>
    /// Pairs one language with the SVG shown for it. Several entries for one language are allowed,
    /// but only the first is ever used.
    /// </summary>
    [Serializable]
    public class LocalizedSignData
    {
        [SerializeField] private DPBaseLanguage language;
        [SerializeField] private SVGAsset signSVG;

        public DPBaseLanguage Language
        {
            get { return language; }
        }
        public SVGAsset SignSVG
        {
            get { return signSVG; }
        }
    }

    #region Members
    [SerializeField]
    private SVGRenderer logoRenderer;
    [SerializeField]
    private List<LocalizedSignData> signDataLookUp;

    [SerializeField]
    private DPBaseLanguage language = DPBaseLanguage.English; // Default is English

    #endregion Members

    #region Methods

    private void Awake()
    {
        // This overwrites the serialized language, so at runtime the inspector value only matters
        // until Awake.
        language = DPBaseLanguageChecker.GetLanguage();
        ApplySign(language);
    }

    private void OnValidate()
    {
        // Previews the inspector-chosen language in the editor without entering play mode.
        ApplySign(language);
    }
    private void ApplySign(DPBaseLanguage language)
    {
        // When GetSignData finds nothing, the null-conditional yields null, so the renderer is
        // cleared instead of keeping its previous graphic.
        logoRenderer.vectorGraphics = GetSignData(language)?.SignSVG;
    }
    /// <summary>
    /// Takes the first match. Returns null when neither the language nor English has an entry, and
    /// the sign then shows none.
    /// </summary>
    private LocalizedSignData GetSignData(DPBaseLanguage language)
    {
        LocalizedSignData signData = signDataLookUp.Find(data => data.Language == language);
        if (signData == null)
        {
            signData = signDataLookUp.Find(data => data.Language == DPBaseLanguage.English);
        }

        return signData;
    }
    #endregion Methods
}
