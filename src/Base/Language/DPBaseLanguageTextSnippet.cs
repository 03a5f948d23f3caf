using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.Base.Language
{
    /// <summary>
    /// Writes the text of its key, in the current language, into the Text beside it when it starts.
    /// </summary>
    public abstract class DPBaseLanguageTextSnippet : MonoBehaviour
    {
        [SerializeField]
        protected string textKey;

        [SerializeField]
        protected bool upperCase;

        protected virtual void Start()
        {
            Text label = GetComponent<Text>();
            string moduleKey = GetModuleKey();
            DPBaseLanguageManager.Instance.LoadModuleLanguage(moduleKey, () => label.text = DPBaseLanguageManager.Instance.GetModuleLocalizedText(moduleKey, textKey, upperCase));
        }

        protected abstract string GetModuleKey();
    }
}
