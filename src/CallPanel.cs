/*
 * Holds a close button that asks CallManager to destroy this panel and a call button that opens a
 * fixed tel: URL.
 */
using UnityEngine;
using UnityEngine.UI;

public class CallPanel : MonoBehaviour
{
    [SerializeField] private Button closeButton;
    [SerializeField] private Button callButton;

    private void Start()
    {
        closeButton.onClick.AddListener(()=> { ClosePanel(); });
        callButton.onClick.AddListener(()=> { CallNow(); });
    }

    private void CallNow()
    {
        Application.OpenURL("tel://[+905550000000]");
    }

    private void ClosePanel()
    {
        Singleton<CallManager>.Instance.HideCallPanell();
    }
}
