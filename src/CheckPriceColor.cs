using UnityEngine;

/// <summary>
/// After every purchase the buyer calls CheckColor, and each subscribed button re-tints itself:
/// _buyColor when its price is affordable now, _notBuyColor when not.
/// </summary>
public class CheckPriceColor : MonoBehaviour
{
    public Color _buyColor;
    public Color _notBuyColor;

    public delegate void ColorEventHandler(Color buyColor, Color notBuyColor);
    public static event ColorEventHandler CheckPriceColorEvent;

    public void CheckColor(Color buyColor, Color notBuyColor)
    {
        if (CheckPriceColorEvent != null) CheckPriceColorEvent(buyColor, notBuyColor);
    }
}
