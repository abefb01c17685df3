/*
 * Makes a word tile draggable. Fill sets its text, sprite and sound and adds a matching id.
 * Dragging lifts the tile to the hierarchy root, makes it follow the mouse and tints it with
 * PlusManager's selectedColor. On release it returns to its start position, parent and colour
 * unless yerlesmis was set during the drag. The static suruklenen exposes the tile being dragged
 * to other code.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Kelime : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// A tile can hold several ids, and IdEkle appends them without checking for duplicates.
    /// </summary>
    public List<int> idler = new List<int>();
    public Image arkaplan;
    public Text yazi;
    public string ses;
    private PlusManager yonetim;
    public static GameObject suruklenen;

    internal bool yerlesmis;


    internal float offsetY;
    Vector3 baslangicPozisyonu;

    [HideInInspector]
    public Color orjinalRenk;

    [HideInInspector]
    public Transform afterDragParent;
    private void Start()
    {
        yonetim = FindObjectOfType<PlusManager>();
        orjinalRenk = GetComponent<Image>().color;
    }
    public void Fill(int _eslesmeid, string _kelime, Sprite _sprite,string sound)
    {
        yazi.text = _kelime.Trim();
        GetComponent<Image>().sprite = _sprite;
        IdEkle(_eslesmeid);
        ses = sound;
    }
    public void IdEkle(int id)
    {
        idler.Add(id);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        suruklenen = gameObject;
        baslangicPozisyonu = transform.position;
        afterDragParent = transform.parent;
        transform.SetParent(transform.root);
        transform.SetAsLastSibling();
        // With raycasts off, pointer events pass through the dragged tile to whatever lies beneath
        // it.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }
    public void OnDrag(PointerEventData eventData)
    {
        Vector3 localizedPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = new Vector3(localizedPos.x, localizedPos.y + offsetY, 0);
        GetComponent<Image>().color = yonetim.selectedColor;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        // A placed tile keeps its new position, parent and tint, and stays non-blocking.
        if (yerlesmis)
        {
            return;
        }
        transform.position = baslangicPozisyonu;
        transform.SetParent(afterDragParent);
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        GetComponent<Image>().color = orjinalRenk;

    }
}
