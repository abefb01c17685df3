/*
 * Shows a coin box that starts closed. ShowTime opens it and drops random coin prefabs one at a
 * time. Start also calls CoinManager.GetCoin.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CoinPanel : MonoBehaviour
{

    [SerializeField]
    private GameObject closedBox;
    [SerializeField]
    private GameObject fullBox;

    [SerializeField]
    private List<GameObject> coinPrefabs;

    void Start()
    {
        Singleton<CoinManager>.Instance.GetCoin();
        closedBox.SetActive(true);
        fullBox.SetActive(false);
    }

    public void ShowTime(int coin)
    {

        StartCoroutine(CreateCoins(coin));

    }

    IEnumerator CreateCoins(int coin)
    {
        // The box opens: the closed one gives way to the full one.
        closedBox.SetActive(false);
        fullBox.SetActive(true);
        int coinCount;
        // One coin is dropped per ten earned, rounded down: 50 gives five coins, 15 gives one, and
        // anything under 10 gives none.
        coinCount = coin / 10;
        for (int i = 0; i < coinCount; i++)
        {
            Instantiate(coinPrefabs[Random.Range(0, coinPrefabs.Count)], transform);
            // Coins appear two seconds apart, so 100 earned takes about twenty seconds.
            yield return new WaitForSeconds(2.0f);
        }
    }
}
