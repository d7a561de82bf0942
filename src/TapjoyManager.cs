/*
 * Links the Tapjoy offerwall to the game's diamonds. A successful connect creates the placement
 * and requests content. OfferWall shows it when ready, otherwise requests again or reconnects, and
 * each dismissal refreshes content for the next visit. Earned currency is added to _diamond and
 * the same amount is then spent on the Tapjoy side. The placement is static, so every instance
 * shares it.
 */
using UnityEngine;
using TapjoyUnity;

public class TapjoyManager : MonoBehaviour
{
    public PopUpManager _popUpManager;
    public GameManager _gameManager;
    public static TJPlacement _offerwallPlacement;

    void OnEnable()
    {
        Tapjoy.OnConnectSuccess += HandleConnectSuccess;
        TJPlacement.OnContentShow += HandlePlacementContentShow;
        TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
        Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;
    }
    void OnDisable()
    {
        Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
        TJPlacement.OnContentShow -= HandlePlacementContentShow;
        TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
        Tapjoy.OnEarnedCurrency -= HandleEarnedCurrency;
    }
    public void HandleConnectSuccess()
    {
        // The placement is created only after a successful connect; before then OfferWall connects.
        _offerwallPlacement = TJPlacement.CreatePlacement("offerwall_unit_aos");
        if (Tapjoy.IsConnected)
            _offerwallPlacement.RequestContent();
    }

    public void HandlePlacementContentShow(TJPlacement placement)
    {
        // Hides the loading popup that OfferWall turned on before showing content.
        _popUpManager._loadingPopUp.SetActive(false);
        Tapjoy.GetCurrencyBalance();
    }

    public void HandlePlacementContentDismiss(TJPlacement placement)
    {
        _popUpManager._loadingPopUp.SetActive(false);
        if (Tapjoy.IsConnected)
        {
            _offerwallPlacement.RequestContent();
        }
        else
        {
            _popUpManager.FailPopUp(4);
            Tapjoy.Connect();
        }
    }

    public void HandleEarnedCurrency(string currencyName, int amount)
    {
        Tapjoy.ShowDefaultEarnedCurrencyAlert();

        // 보상에 대한 증가 이펙트
        _gameManager._diamond += amount;
        _gameManager.StartItemMoveAniCoroutine(3, _gameManager._diamondPrefab[_gameManager._PrefabNum],
            _gameManager._diamondPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
        // Spending the same amount removes the credited currency from the Tapjoy balance once it
        // has been moved into _diamond.
        Tapjoy.SpendCurrency(amount);
    }

    public void OfferWall()
    {
        if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            _popUpManager.FailPopUp(1);
            return;
        }

        if (_offerwallPlacement != null && _offerwallPlacement.IsContentReady())
        {
            _popUpManager._loadingPopUp.SetActive(true);
            _offerwallPlacement.ShowContent();
        }
        else
        {
            if (Tapjoy.IsConnected)
            {
                // Also reached when the placement exists but has no content ready yet; a new
                // request lets a later call show it.
                _offerwallPlacement.RequestContent();
            }
            else
            {
                _popUpManager.FailPopUp(4);
                Tapjoy.Connect();
            }
        }
    }
}
