// Stand-in for the Tenjin analytics SDK (Tenjin.getInstance, BaseTenjin): sends nothing; it logs and
// records every call in Tenjin.Calls.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Tenjin
{
    /// <summary>
    /// Every call made, in order, as text: "connect", "event NAME", "event NAME VALUE",
    /// "transaction PRODUCT CURRENCY QUANTITY PRICE TRANSACTION RECEIPT SIGNATURE" (null as "null").
    /// </summary>
    public static List<string> Calls = new List<string>();

    /// <summary>The Transaction calls, with their values.</summary>
    public static List<TenjinTransaction> Transactions = new List<TenjinTransaction>();

    // Plain statics with initializers: Engine.Reset re-runs them.
    static BaseTenjin _instance = null;

    /// <summary>The one instance; the api key is not checked.</summary>
    public static BaseTenjin getInstance(string apiKey)
    {
        if (_instance == null)
        {
            _instance = new BaseTenjin();
        }
        return _instance;
    }

    internal static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("-> Tenjin " + call);
    }
}

public class BaseTenjin
{
    internal BaseTenjin()
    {
    }

    public void Connect()
    {
        Tenjin.Record("connect");
    }

    public void SendEvent(string eventName)
    {
        Tenjin.Record("event " + eventName);
    }

    public void SendEvent(string eventName, string eventValue)
    {
        Tenjin.Record("event " + eventName + " " + eventValue);
    }

    public void Transaction(string productId, string currencyCode, int quantity, double unitPrice,
                            string transactionId, string receipt, string signature)
    {
        Tenjin.Transactions.Add(new TenjinTransaction
        {
            ProductId = productId,
            CurrencyCode = currencyCode,
            UnitPrice = unitPrice
        });
        Tenjin.Record("transaction " + productId + " " + currencyCode + " "
            + quantity.ToString(CultureInfo.InvariantCulture) + " "
            + unitPrice.ToString(CultureInfo.InvariantCulture) + " "
            + (transactionId ?? "null") + " " + (receipt ?? "null") + " " + (signature ?? "null"));
    }
}

/// <summary>One recorded Transaction call (not a Tenjin type).</summary>
public class TenjinTransaction
{
    public string ProductId;
    public string CurrencyCode;
    public double UnitPrice;
}
