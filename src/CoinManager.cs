/*
 * Keeps the user's coin total in PlayerPrefs under LicenceKeyPrefs plus "UserCoinPrefs" and shows
 * it only to Active users. Setup runs in Start if the user is already Active, and again when a key
 * activation or a startup activation check completes. SaveCoin adds to the total and persists it
 * only for Active users.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinManager : Singleton<CoinManager>
{
    private ApplicationManager applicationManager;

    [SerializeField] private GameObject coinPanel;
    private GameObject panel;
    [SerializeField] private GameObject coinPrefab;
    [SerializeField] private GameObject coinDisplay;
    [SerializeField] private Text coinText;

    internal int userCoin;

    private int savedCoin;
    private int tempCoin;

    private List<GameObject> coins;

    private void OnEnable()
    {
        ActivationPanel.applicationActivated += ApplicationActivated;
        ActivationManager.activationChecked += ApplicationActivated;
    }

    private void OnDisable()
    {
        ActivationPanel.applicationActivated -= ApplicationActivated;
        ActivationManager.activationChecked -= ApplicationActivated;
    }

    private void Start()
    {
        applicationManager = Singleton<ApplicationManager>.Instance;

        if (applicationManager.userType != CaltarelConstants.UserType.Active)
        {
            coinDisplay.SetActive(false);
        }
        else
        {
            ApplicationActivated(false);
        }
    }

    /// <summary>
    /// Two overloads let one body serve both event signatures; deviceChanged is ignored.
    /// </summary>
    private void ApplicationActivated(bool deviceChanged)
    {
        SetupCoins();
    }

    private void ApplicationActivated()
    {
        SetupCoins();
    }

    private void SetupCoins()
    {
        var saveKey = CaltarelConstants.LicenceKeyPrefs + "UserCoinPrefs";
        // With no stored value the total starts at 0.
        userCoin = PlayerPrefs.GetInt(saveKey, 0);

        Debug.Log(string.Format("<color=red>USER COIN : {0}</color>", userCoin));

        tempCoin = userCoin;
        // "N0" adds group separators and no decimals, e.g. 12345 shows as "12,345" under an en-US
        // culture.
        coinText.text = userCoin.ToString("N0");
        coinDisplay.SetActive(true);
    }

    public void SaveCoin(int coin)
    {
        // Coins earned by non-Active users are dropped without being saved.
        if (applicationManager.userType != CaltarelConstants.UserType.Active)
            return;

        userCoin += coin;
        PlayerPrefs.SetInt(CaltarelConstants.LicenceKeyPrefs + "UserCoinPrefs", userCoin);

        Debug.Log(string.Format("<color=red>COIN SAVED : {0}</color>", coin));
    }

    public void SaveBonusCoin(int coin)
    {
        SaveCoin(coin);
    }

    /// <summary>
    /// Reads PlayerPrefs directly, so after a SaveCoin it returns the same value as userCoin.
    /// </summary>
    public int GetCoin()
    {
        return PlayerPrefs.GetInt(CaltarelConstants.LicenceKeyPrefs + "UserCoinPrefs", 0);
    }
}
