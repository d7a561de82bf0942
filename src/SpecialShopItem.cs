/*
 * Shop item that subscribes CheckCoin to CheckCoinEvent on enable, replacing the base OnEnable.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class SpecialShopItem : ShopItem
{
    protected override void OnEnable()
    {
        OnEnableCoin.CheckCoinEvent += CheckCoin;
    }
}
