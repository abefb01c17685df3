/*
 * Pages a horizontal strip of pages, one per child of this transform and each one screen width
 * apart, by drag or by arrow buttons. panelPosition holds the resting position of the current
 * page: a drag moves the panel relative to it, and on release a drag of at least maxDifference of
 * the screen width moves one page, while a shorter one springs back. pageNumber tracks the current
 * page and drives arrow visibility and the highlight color of the matching pagesButtons entry.
 * isMoving, set for the length of each MoveSmooth glide, blocks drags and arrow presses until the
 * glide ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PageMover : MonoBehaviour, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// maxDifference is a fraction of screen width, and smooth is the glide duration in seconds.
    /// </summary>
    public float maxDifference = .1f;
    public float smooth = .2f;
    public Color activeColor;
    public Color passiveColor;

    public GameObject leftArrow; // Sadece bir sayfa varsa 2 ok gerektirmesin diye
    public GameObject rightArrow;

    /// <summary>
    /// Nothing in this class adds to pagesButtons; entry i is colored as page i. ResetPanel uses
    /// its count for the single-page case, while the other methods bound pages by
    /// transform.childCount.
    /// </summary>
    internal List<GameObject> pagesButtons = new List<GameObject>();

    public bool isMoving; // Arrow butonlar tık tık gidip tablo patlatmasın diye

    Vector3 panelPosition;
    Vector3 yeniPozisyon;
    int pageNumber = 0;

    /// <summary>
    /// Call this before the first drag or arrow press, because every move is computed from
    /// panelPosition.
    /// </summary>
    public void GetPanelFirstPosition()
    {
        panelPosition = transform.position;
    }

    public void ResetPanel()
    {
        panelPosition = Vector3.zero;


        RectTransform rt = GetComponent<RectTransform>();
        // Zero offsetMin and offsetMax make the rect match its anchors exactly, undoing any paging
        // shift.
        rt.offsetMin = new Vector2(0, 0);
        rt.offsetMax = new Vector2(0, 0);

        pageNumber = 0;

        for (int i = 0; i < pagesButtons.Count; i++)
        {
            if (i == pageNumber)
            {
                pagesButtons[i].GetComponent<Image>().color = activeColor;
            }

            else
            {
                pagesButtons[i].GetComponent<Image>().color = passiveColor;

            }
        }

        // With one page both arrows are hidden; otherwise the strip starts on the first page, so
        // only the right arrow shows. The sprite is read from menuUi at siraid - 1.
        if(pagesButtons.Count == 1)
        {
            leftArrow.SetActive(false);
            rightArrow.SetActive(false);
        }

        else
        {
            if(leftArrow != null)
            {
                leftArrow.SetActive(false);
                leftArrow.GetComponent<Image>().sprite = MenuManager.Instance.menuUi[MenuManager.Instance.siraid - 1].okDugmeSprite;
            }
            
            if (rightArrow != null)
            {
                rightArrow.SetActive(true);
                rightArrow.GetComponent<Image>().sprite = MenuManager.Instance.menuUi[MenuManager.Instance.siraid - 1].okDugmeSprite;
            }
            
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isMoving)
        {
            return;
        }


        // fark is positive when the finger moved left. For a press at x=500 and a pointer now at
        // x=300, fark is 200 and the panel sits 200 pixels left of its rest position, so it
        // follows the finger.
        float fark = eventData.pressPosition.x - eventData.position.x;

        transform.position = panelPosition - new Vector3(fark, 0, 0);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (isMoving)
        {
            return;
        }

        // Here fark is a fraction of screen width: with maxDifference 0.1 on a 1080-pixel screen,
        // a drag of 108 pixels or more changes page.
        float fark = (eventData.pressPosition.x - eventData.position.x) / Screen.width;

        if (Mathf.Abs(fark) >= maxDifference)
        {
            yeniPozisyon = panelPosition;

            if (fark > .0f)
            {
                yeniPozisyon -= new Vector3(Screen.width, 0f, 0f);
                pageNumber++;
            }

            else if (fark < .0f)
            {
                yeniPozisyon += new Vector3(Screen.width, 0f, 0f);
                pageNumber--;
            }

            // Swiping past either end clamps pageNumber and glides back to the unchanged
            // panelPosition, so the strip never rests beyond the first or last child.
            if (pageNumber < 0)
            {
                pageNumber = 0;
                StartCoroutine(MoveSmooth(transform.position, panelPosition, smooth));

            }

            else if (pageNumber > transform.childCount - 1)
            {
                pageNumber = transform.childCount - 1;
                StartCoroutine(MoveSmooth(transform.position, panelPosition, smooth));
            }

            else
            {
                StartCoroutine(MoveSmooth(transform.position, yeniPozisyon, smooth));
                // panelPosition is updated at once rather than when the glide ends; isMoving keeps
                // new input from acting on it mid-glide.
                panelPosition = yeniPozisyon;
            }

          
            if(pageNumber == 0)
            {
                leftArrow.SetActive(false);
                rightArrow.SetActive(true);
            }

            else if(pageNumber == transform.childCount - 1)
            {
                rightArrow.SetActive(false);
                leftArrow.SetActive(true);
            }

            else
            {
                rightArrow.SetActive(true);
                leftArrow.SetActive(true);
            }

            for(int i = 0; i < pagesButtons.Count; i++)
            {
                if(i == pageNumber)
                {
                    pagesButtons[i].GetComponent<Image>().color = activeColor;
                }

                else
                {
                    pagesButtons[i].GetComponent<Image>().color = passiveColor;
                }
            }

            return;
        }

        // Drags shorter than the threshold glide back to the current page.
        StartCoroutine(MoveSmooth(transform.position, panelPosition, smooth));
    }

    IEnumerator MoveSmooth(Vector3 basPoz,Vector3 sonPoz, float sure)
    {
        isMoving = true;
        float t = 0;

        // t grows by deltaTime / sure each frame, so with sure 0.2 the glide takes about 0.2
        // seconds, and SmoothStep eases both ends. On the frame t first passes 1, SmoothStep
        // clamps it, so the panel lands exactly on sonPoz before the loop exits.
        while (t <= 1)
        {
            t += Time.deltaTime / sure;

            transform.position = Vector3.Lerp(basPoz, sonPoz, Mathf.SmoothStep(0f,1f,t));

            yield return null;
        }
        isMoving = false;
    }

    public void LeftArrowButton()
    {
        if (isMoving)
        {
            return;
        }

        

        // The left arrow shifts the strip one screen width right to show the previous page. There
        // is no bound check here: pageNumber stays at or above zero only because the left arrow is
        // hidden on the first page.
        yeniPozisyon = panelPosition;
        yeniPozisyon += new Vector3(Screen.width, 0f, 0f);
        pageNumber--;

        StartCoroutine(MoveSmooth(transform.position, yeniPozisyon, smooth));
        panelPosition = yeniPozisyon;

        if (pageNumber == 0)
        {
            leftArrow.SetActive(false);
        }

        rightArrow.SetActive(true);

        for (int i = 0; i < pagesButtons.Count; i++)
        {
            if (i == pageNumber)
            {
                pagesButtons[i].GetComponent<Image>().color = activeColor;
            }

            else
            {
                pagesButtons[i].GetComponent<Image>().color = passiveColor;
            }

        }

    }

    public void RightArrowButton()
    {
        if (isMoving)
        {
            return;
        }

        

        // The right arrow shifts the strip one screen width left; hiding this arrow on the last
        // child is what keeps pageNumber within childCount - 1.
        yeniPozisyon = panelPosition;
        yeniPozisyon -= new Vector3(Screen.width, 0f, 0f);
        pageNumber++;

        StartCoroutine(MoveSmooth(transform.position, yeniPozisyon, smooth));
        panelPosition = yeniPozisyon;

        if(pageNumber == transform.childCount - 1)
        {
            rightArrow.SetActive(false);
        }
        
        leftArrow.SetActive(true);

        for (int i = 0; i < pagesButtons.Count; i++)
        {
            if (i == pageNumber)
            {
                pagesButtons[i].GetComponent<Image>().color = activeColor;
            }

            else
            {
                pagesButtons[i].GetComponent<Image>().color = passiveColor;
            }

        }

    }
}
