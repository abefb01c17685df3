/*
 * A drop target for word tiles. An empty slot takes the dragged tile, snaps it to its own position
 * and hides itself. It then marks itself right when the trimmed labels match and reports that
 * result through the static droppedEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Slote2 : MonoBehaviour, IDropHandler
{
    public bool isFull;
    public GameObject dropped;
    public bool isTrueSlot;
    public static UnityAction<bool> droppedEvent;

    public void OnDrop(PointerEventData eventData)
    {
        // An occupied slot ignores drops; the tile stores this slot, so dragging it out again
        // clears isFull.
        if (isFull) return;
        isFull = true;
        dropped = eventData.pointerDrag;
        dropped.GetComponent<SurukleBirak2>().slote = gameObject;
        dropped.transform.position = transform.position;
        gameObject.SetActive(false);
        if (GetComponent<KellimePrefab>().yazi.text.Trim() == dropped.GetComponent<KellimePrefab>().yazi.text.Trim())
        {
            isTrueSlot = true;
        }
        else
        {
            isTrueSlot = false;
        }
        // Nobody hears the result while no manager is attached.
        droppedEvent?.Invoke(isTrueSlot);
    }
}
