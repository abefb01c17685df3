/*
 * Passes Goster and Cevaplar calls on to whichever of Game1Manager, Game5Manager or Game6Manager
 * is on bolumYonetimi. Each check is separate, so more than one manager may be called. Cevaplar
 * has no Game5Manager branch, and UcakBasaDon clears the Animator's "uc" flag.
 */
using UnityEngine;

public class UcakAnimasyon : MonoBehaviour
{
    public GameObject bolumYonetimi;

    public void Goster(int id)
    {
        if (bolumYonetimi.GetComponent<Game1Manager>() != null)
        {
            bolumYonetimi.GetComponent<Game1Manager>().Goster(id);
        }
        if (bolumYonetimi.GetComponent<Game5Manager>() != null)
        {
            bolumYonetimi.GetComponent<Game5Manager>().Goster(id);
        }
        if (bolumYonetimi.GetComponent<Game6Manager>() != null)
        {
            bolumYonetimi.GetComponent<Game6Manager>().Goster(id);
        }
    }

    public void Cevaplar()
    {
        if(bolumYonetimi.GetComponent<Game1Manager>() != null)
            bolumYonetimi.GetComponent<Game1Manager>().Cevaplar();
        if (bolumYonetimi.GetComponent<Game6Manager>() != null)
            bolumYonetimi.GetComponent<Game6Manager>().Cevaplar();
    }

    public void UcakBasaDon()
    {
        GetComponent<Animator>().SetBool("uc", false);
    }
}
