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
    /// One panel at a time: a click while it is open leaves it, so HideCallPanell closes the one
    /// on screen.
    /// </summary>
    private void ShowCallPanel()
    {
        if (callPanel == null)
            callPanel = Instantiate(callPanelPrefab, spawnHolder);
    }

    public void HideCallPanell()
    {
        Destroy(callPanel);
    }
}
