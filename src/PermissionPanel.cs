/*
 * Wires the buttons of a permission panel: close asks PermissionManager to destroy the panel, and
 * accept does the same before invoking permissionDone.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PermissionPanel : MonoBehaviour
{
    [SerializeField] private Button closeButton;
    [SerializeField] private Button acceptButton;

    /// <summary>
    /// Static, so its listeners are shared by every panel instance and remain until they are
    /// removed.
    /// </summary>
    public static UnityAction permissionDone;

    void Start()
    {
        closeButton.onClick.AddListener(() => ClosePermissionPanel());
        acceptButton.onClick.AddListener(() => AcceptPermission());
    }

    private void ClosePermissionPanel()
    {
        PermissionManager.Instance.HidePermissionPanel();
    }

    private void AcceptPermission()
    {
        ClosePermissionPanel();
        // The null-conditional call makes accept a plain close when no listener is set.
        PermissionPanel.permissionDone?.Invoke();
    }
}
