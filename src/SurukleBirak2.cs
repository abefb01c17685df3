/*
 * Lets a word tile be dragged. On begin drag the tile moves to the top of the root, grows 1.5
 * times and stops taking raycasts, so the slot beneath it can receive the drop. On end drag it
 * shrinks back and returns to its former parent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SurukleBirak2 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public float offsetY = 0.5f;
    Image image;
    [HideInInspector]
    public Transform afterDragParent;
    public GameObject slote;

    void Awake()
    {
        image = GetComponent<Image>();
        afterDragParent = transform.parent;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        afterDragParent = transform.parent;
        transform.SetParent(transform.root);
        transform.SetAsLastSibling();
        image.raycastTarget = false;
        transform.localScale *= 1.5f;
        // Lifting a tile out of a slot shows that slot again and clears its filled state, its
        // result and its tile.
        if (slote != null)
        {
            slote.SetActive(true);
            slote.GetComponent<Slote2>().isFull = false;
            slote.GetComponent<Slote2>().isTrueSlot = false;
            slote.GetComponent<Slote2>().dropped = null;
            slote = null;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The tile follows the mouse, raised by offsetY and flattened to z = 0.
        Vector3 newpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        newpos.y = newpos.y + offsetY;
        newpos.z = 0;

        transform.position = newpos;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        image.raycastTarget = true;
        transform.localScale /= 1.5f;
        transform.SetParent(afterDragParent);
    }
}
