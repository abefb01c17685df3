/*
 * Destroys the assigned panel object when the close button is clicked; the listener is added in
 * Start, so the button does nothing before then.
 */
using UnityEngine;
using UnityEngine.UI;

public class MicrophonePermissionPanel : MonoBehaviour
{
    [SerializeField] private Button closeButton;
    [SerializeField] private GameObject panel;


    void Start()
    {
        closeButton.onClick.AddListener(() => ClosePanel());
    }

    public void ClosePanel()
    {
        Destroy(panel);
    }
}
