/*
 * Holds per-language text for the Android permission dialog in a Unity asset and returns the entry
 * for a requested language. When that language has no entry it falls back to English.
 */
using System;
using UnityEngine;
using DRATEREX.Base.Language;

namespace DRATEREX.Town.Core
{
    [Serializable]
    public class AndroidPermissionText
    {
        public DPBaseLanguage Language = DPBaseLanguage.English;
        public string Title = "title";
        public string Content = "content";
        public string Instruction = "instruction";
        public string Confirm = "confirm";
        public string Cancel = "cancel";
    }

    [CreateAssetMenu(fileName = "AndroidPermissionLocalizedText", menuName = "Town/Android/AndroidPermissionLocalizedText")]
    public class AndroidPermissionLocalizedText : ScriptableObject
    {
        [SerializeField] AndroidPermissionText[] texts;

        public AndroidPermissionText GetPermissionText(DPBaseLanguage language)
        {
            AndroidPermissionText text = new AndroidPermissionText();

            // If no entry matches, English is tried. If English is also missing, the result is
            // null, because the out parameter replaces the instance created above.
            if (!TryGetPermissionText(language, out text))
            {
                TryGetPermissionText(DPBaseLanguage.English, out text);
            }

            return text;
        }

        bool TryGetPermissionText(DPBaseLanguage language, out AndroidPermissionText text)
        {
            text = null;

            // The scan stops at the first entry whose Language matches, so any later entries for
            // the same language are ignored.
            for (int i = 0; i < texts.Length; i++)
            {
                if (!texts[i].Language.Equals(language))
                    continue;

                text = texts[i];
                break;
            }

            return text != null;
        }
    }
}
