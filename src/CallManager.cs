using UnityEngine;
using UnityEngine.UI;

public class CallManager : Singleton<CallManager>
{
    [SerializeField] private Transform spawnHolder;
    [SerializeField] private GameObject callPanelPrefab;

    [SerializeField] private Button callButton;

    private GameObject callPanel;

    private void Start()
    {
        callButton.onClick.AddListener(() => { ShowCallPanel(); });
    }

    /// <summary>
    /// Each click spawns a new panel; only the latest one is tracked for HideCallPanell.
    /// </summary>
    private void ShowCallPanel()
    {
        callPanel = Instantiate(callPanelPrefab, spawnHolder);
    }

    public void HideCallPanell()
    {
        Destroy(callPanel);
    }
}
