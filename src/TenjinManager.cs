using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using MiniJSON;

/// <summary>
/// The static methods below all go through _baseTenjin, so Awake must have run StartTenjin first.
/// Before that the field is null and any send throws.
/// </summary>
public class TenjinManager : UnitySingleton.MonoBehaviourProtectedSingleton<TenjinManager>
{
    // Tenjin api key.
    const string API_KEY = "YOUR_TENJIN_API_KEY";

    // Tenjin official class.
    static BaseTenjin _baseTenjin = null;

    protected override void Awake()
    {
        base.Awake();

        // Start tenjin service.
        StartTenjin();
    }

    /// <summary>
    /// OnApplicationPause.
    /// Called when the application is pause (mobile only).
    /// </summary>
    /// <param name="pauseStatus">
    /// true if pause.
    /// </param>
    private void OnApplicationPause(bool pauseStatus)
    {
        // Nothing is sent on pause. Each resume reconnects, so every return to the app counts as a
        // new start.
        if (pauseStatus)
        {
            Debug.Log("-> Tenjin event stop !");
        }
        else
        {
            // Back to game, so start tenjin service again.
            StartTenjin();
        }
    }

    /// <summary>
    /// Start tenjin.
    /// </summary>
    private void StartTenjin()
    {
        // Empty and create again.
        _baseTenjin = null;
        _baseTenjin = Tenjin.getInstance(API_KEY);

        _baseTenjin.Connect();
    }

    /// <summary>
    /// Sends fixed sample values through the Android form, with quantity 1 and price 0.
    /// </summary>
    public static void SendTestEventPurchased()
    {
        string productId = "com.app.Test.Test.Test",
               currencyCode = "TWD",
               receiptId = "1000000464864946",
               receipt = "MIIVYAYJKoZIhvcNAQcCoIIVUTCCFU0CAQExCzAJBgUrDgMCGgUAMIIFAQYJKoZIhvcNAQcBoIIE8gSCBO4xggTqMAoC";

        CompletedAndroidPurchase(productId, currencyCode, 1, 0, receiptId, receipt);
    }

    /// <summary>
    /// Send the purchased event to tenjin.
    /// </summary>
    public static void SendEventPurchased(UnityEngine.Purchasing.Product purchasedProduct)
    {
        string currencyCode = purchasedProduct.metadata.isoCurrencyCode;
        // The IAP receipt is JSON. Its Payload field holds a second JSON string whose json and
        // signature fields are passed to Tenjin. If the outer parse fails, nothing is sent.
        var p_product = (Dictionary<string, object>)MiniJSON.Json.Deserialize(purchasedProduct.receipt);

        if (p_product == null)
        {
            return;
        }

        // A missing Payload, json or signature key throws KeyNotFoundException instead of
        // returning.
        string payload = (string)p_product["Payload"];

        string productId = purchasedProduct.definition.id;
        // The decimal price becomes a double, so 30.00m is sent as 30.0.
        double dPrice = decimal.ToDouble(purchasedProduct.metadata.localizedPrice);

        var p_payload = (Dictionary<string, object>)MiniJSON.Json.Deserialize(payload);
        string p_receipt = (string)p_payload["json"];
        string p_signature = (string)p_payload["signature"];

        // Quantity is always 1, so each receipt is reported as one unit.
        CompletedAndroidPurchase(productId, currencyCode, 1, dPrice, p_receipt, p_signature);
    }

    /// <summary>
    /// Completeds the android purchase.
    /// </summary>
    private static void CompletedAndroidPurchase(string ProductId, string CurrencyCode, int Quantity,
                                                 double UnitPrice, string Receipt, string Signature)
    {
        // This is the Android form: no transaction id, only a receipt and a signature. The iOS
        // form below passes a transaction id and no signature.
        _baseTenjin.Transaction(ProductId, CurrencyCode, Quantity, UnitPrice, null, Receipt, Signature);
    }

    /// <summary>
    /// Completeds the ios purchase.
    /// </summary>
    private static void CompletedIosPurchase(string ProductId, string CurrencyCode, int Quantity,
                                             double UnitPrice, string TransactionId, string Receipt)
    {
        _baseTenjin.Transaction(ProductId, CurrencyCode, Quantity, UnitPrice, TransactionId, Receipt, null);
    }

    /// <summary>
    /// Sends the event.
    /// </summary>
    /// <param name="eventName">Event name.</param>
    public static void SendEvent(string eventName)
    {
        _baseTenjin.SendEvent(eventName);
    }

    /// <summary>
    /// Sends the event.
    /// </summary>
    /// <param name="eventName">Event name.</param>
    /// <param name="eventValue">Event value.</param>
    public static void SendEvent(string eventName, string eventValue)
    {
        _baseTenjin.SendEvent(eventName, eventValue);
    }
}
