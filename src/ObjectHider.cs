using UnityEngine;

/// <summary>
/// Hides its object when the language is Turkish or Arabic. The check runs only at Start, so a
/// later language change does not show the object again.
/// </summary>
public class ObjectHider : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (Singleton<LanguageManager>.Instance.caltarelLanguage == CaltarelConstants.CaltarelLanguage.Turkish ||
            Singleton<LanguageManager>.Instance.caltarelLanguage == CaltarelConstants.CaltarelLanguage.Arabic)
        {
            gameObject.SetActive(false);
        }
    }
}
