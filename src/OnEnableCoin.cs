using UnityEngine;

/// <summary>
/// Sits on the shop panel: each time the shop opens, the coin items recompute the coins they give.
/// </summary>
public class OnEnableCoin : MonoBehaviour
{
    public delegate void CoinEventHandler();
    public static event CoinEventHandler CheckCoinEvent;

    private void OnEnable()
    {
        if (CheckCoinEvent != null) CheckCoinEvent();
    }
}
