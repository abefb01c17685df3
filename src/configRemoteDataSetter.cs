/*
 * On Awake, replaces the attached Text with the RTL-checked remote localization for key. If the
 * lookup is empty, the text set in the editor is kept.
 */
using UnityEngine;
using UnityEngine.UI;

public class configRemoteDataSetter : MonoBehaviour
{

    [SerializeField] private string key;

    private void Awake()
    {
        if (!string.IsNullOrEmpty(Singleton<ConfigRemoteManager>.Instance.GetLocalizationText(key)))
            GetComponent<Text>().text = Singleton<LanguageManager>.Instance.CheckRTL(Singleton<ConfigRemoteManager>.Instance.GetLocalizationText(key));
    }
}
