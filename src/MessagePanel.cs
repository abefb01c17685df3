/*
 * Shows text in the panel that MessageManager creates; its close button calls back into
 * MessageManager.HideMessagePanel, which destroys the panel and then requests application exit.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagePanel : MonoBehaviour
{
    [SerializeField] private Button closeButton;
    [SerializeField] private Text mesajYazi;

    private void Start()
    {
        closeButton.onClick.AddListener(() => CloseMessagePanel());
    }

    public void CloseMessagePanel()
    {
        MessageManager.Instance.HideMessagePanel();
    }

    public void WriteMessage(string text)
    {
        mesajYazi.text = text;
    }
}
