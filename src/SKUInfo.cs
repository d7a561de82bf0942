/*
 * Serializable holder for a store product's string fields, which SaveToString writes out as JSON
 * with the field names as keys.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

[Serializable]
public class SKUInfo
{
    public string productId;
    public string type;
    public string price;
    public string price_amount_micros;
    public string price_currency_code;
    public string title;
    public string description;

    public string SaveToString()
    {
        return JsonUtility.ToJson(this);
    }
}
