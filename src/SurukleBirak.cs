/*
 * Drags an answer object: when the drag begins, it records its position and parent, moves to the
 * root so it draws on top, darkens the text, enlarges 1.5 times, and stops taking raycasts so
 * targets below receive the pointer. Any slot it held is reopened and cleared. During the drag it
 * follows the mouse with a vertical offset; at the end it returns to its start position and to the
 * parent afterDragParent then holds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SurukleBirak : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int id;
    Image image;
    [HideInInspector]
    public Transform afterDragParent;
    private Vector3 baslangicPozisyonu;
    private Color baslangicRenk;
    public float offsetY = 0.5f;
    /// <summary>
    /// The slot currently holding this object; it is released and cleared when a new drag begins.
    /// </summary>
    public GameObject slote;

    void Awake()
    {
        image = GetComponent<Image>();
        afterDragParent = transform.parent;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        baslangicPozisyonu = transform.position;

        afterDragParent = transform.parent;

        gameObject.transform.SetParent(transform.root);
        gameObject.transform.SetAsLastSibling();

        baslangicRenk = gameObject.GetComponent<CevapPrefab>().yazi.GetComponent<Text>().color;
        id = gameObject.GetComponent<CevapPrefab>().id;
        gameObject.GetComponent<CevapPrefab>().yazi.GetComponent<Text>().color = Color.black;
        image.raycastTarget = false;
        // Undone by the division in OnEndDrag, so the two must stay paired.
        transform.localScale *= 1.5f;

        if (slote != null)
        {           
            slote.SetActive(true);
            slote.GetComponent<Slote>().isTrueSlot = false;
            slote.GetComponent<Slote>().dropped = null;
            slote = null;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Reads Input.mousePosition instead of the event position and converts it to world space
        // with the main camera.
        Vector3 screenPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        screenPosition.y += offsetY;
        screenPosition.z = 0;  // Optional: Reset Z position for 2D
        transform.position = screenPosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        transform.position = baslangicPozisyonu;
        image.raycastTarget = true;
        transform.localScale /= 1.5f;
        // Reparents to whatever afterDragParent holds at this moment, not necessarily the parent
        // from the start of the drag.
        transform.SetParent(afterDragParent);
        gameObject.GetComponent<CevapPrefab>().yazi.GetComponent<Text>().color = baslangicRenk;
    }
    public void Sifirla()
    {
        // Only restores the CanvasGroup raycast flag; dragging itself toggles Image.raycastTarget.
        GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
}
