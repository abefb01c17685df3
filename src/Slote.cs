/*
 * Drop target for one question. It decides whether the dragged answer matches and reports every
 * drop through droppedEvent, with the result, this slot and the dragged object.
 */
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

public class Slote : MonoBehaviour, IDropHandler
{
    public int id;
    public GameObject dropped;
    public bool isTrueSlot;

    public static UnityAction<bool, GameObject, GameObject> droppedEvent;

    public void OnDrop(PointerEventData eventData)
    {
        // Once this slot holds a correct answer, later drops are ignored until isTrueSlot is
        // cleared again.
        if (isTrueSlot)
            return;
        dropped = eventData.pointerDrag;
        RectTransform invPanelTransform = dropped.GetComponent<RectTransform>();
        // A drop matches when the trimmed answer and question texts are equal, or when their ids
        // are equal.
        if (dropped.GetComponent<CevapPrefab>().yazi.GetComponent<Text>().text.Trim() == this.GetComponent<SoruPrefab>().yazi.GetComponent<Text>().text.Trim() || dropped.GetComponent<CevapPrefab>().id == this.GetComponent<SoruPrefab>().id)
        {
            isTrueSlot = true;
            // The answer snaps onto the slot and records it. SurukleBirak.slote being set marks
            // the answer as placed for YardimEt.
            dropped.transform.position = this.transform.position;
            dropped.GetComponent<SurukleBirak>().slote = this.gameObject;
        }
        else
        {
            // A wrong drop is still stored in dropped and is reported as false.
            isTrueSlot = false;
        }
        droppedEvent.Invoke(isTrueSlot, gameObject, dropped);

    }

}
