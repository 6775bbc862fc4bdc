/*
 * Sets a UI Text's content to the string LocalizationData returns for the given language and the
 * key held in localizationStr.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizationText : MonoBehaviour
{
    public Text text;
    //多语言Key
    public string localizationStr = string.Empty;

    /// <summary>
    /// 应用指定语言的多语言文字
    /// </summary>
    public void ApplyLocalization(LanguageType language)
    {
        if (string.IsNullOrEmpty(localizationStr))
        {
            Debug.LogError(gameObject.name + " localizationStr is None !");
            return;
        }

        // Fetches the Text lazily if the field was left unassigned; RequireComponent guarantees
        // one is on this object.
        if (text == null)
        {
            text = GetComponent<Text>();
        }

        text.text = LocalizationData.Instance.GetText(language, localizationStr);
    }
}
