/*
 * Keeps at most one message panel open: ShowMessage creates it from the prefab under spawnHolder
 * on first use and otherwise only rewrites the text of the existing one, while HideMessagePanel
 * destroys it and then asks ApplicationManager to exit.
 */
using UnityEngine;

public class MessageManager : Singleton<MessageManager>
{
    [SerializeField] private Transform spawnHolder;
    [SerializeField] private GameObject messagePanelPrefab;

    private GameObject messagePanel;

   

    public void ShowMessage(string message)
    {
        if(messagePanel == null)
        {
            Debug.Log("<color=green>Message Panel Showed.</color>");

            messagePanel = Instantiate(messagePanelPrefab, spawnHolder);
        }
        else Debug.Log("<color=yellow>Message Changed.</color>");

        messagePanel.GetComponent<MessagePanel>().WriteMessage(message);
    }

    public void HideMessagePanel()
    {
        if (messagePanel == null)
            return;

        Debug.Log("<color=green>Message Panel Closed.</color>");
        
        // messagePanel is not cleared here; Unity's null check on it turns true once the destroy
        // takes effect at the end of the frame, so isMessagePanelOpen can still return true until
        // then.
        Destroy(messagePanel);

        // virtualBreak is set before the exit request, and only during a virtual lesson.
        if (MenuManager.Instance.virtualLesson)
            MenuManager.Instance.virtualBreak = true;
        
        ApplicationManager.Instance.ExitApplication();
    }

    public bool isMessagePanelOpen()
    {
        if (messagePanel == null)
            return false;

        return true;
    }
}
