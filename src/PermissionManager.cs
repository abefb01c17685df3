/*
 * Creates a permission panel from the prefab under spawnHolder and destroys it on request. Each
 * ShowPermissionPanel call instantiates a new panel and overwrites the stored reference, so
 * HidePermissionPanel destroys only the most recent one.
 */
using UnityEngine;

public class PermissionManager : Singleton<PermissionManager>
{
    [SerializeField] private Transform spawnHolder;
    [SerializeField] private GameObject permissionPanelPrefab;

    private GameObject permissionPanel;

   

    public void ShowPermissionPanel()
    {
        Debug.Log("<color=green>Permission Panel Showed.</color>");

        permissionPanel = Instantiate(permissionPanelPrefab, spawnHolder);
    }

    public void HidePermissionPanel()
    {
        Debug.Log("<color=green>Permission Panel Closed.</color>");

        Destroy(permissionPanel);
    }

    
}
