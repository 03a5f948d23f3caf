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
            GetComponent<Text>().text = DPBaseLanguageManager.Instance.GetModuleLocalizedText(GetModuleKey(), textKey, upperCase);
        }

        protected abstract string GetModuleKey();
    }
}
