// Stand-in for the app store's billing service: the game hands it each purchase; it records the request
// and answers unpaid. Only a test's own call (AnswerPaid, visible to the tests alone) makes it answer paid.
using System;
using System.Collections.Generic;

public static class Billing
{
    private static bool paid;

    /// <summary>Every purchase asked for, in order.</summary>
    public static readonly List<string> Requests = new List<string>();

    /// <summary>Asks the store to charge for a product; true only when the store says it is paid.</summary>
    public static bool Pay(string productId, float price)
    {
        Requests.Add(productId);
        Console.WriteLine("Billing: " + productId + " (" + price + ") " + (paid ? "paid" : "not paid"));
        return paid;
    }

    internal static void AnswerPaid(bool value)
    {
        paid = value;
    }
}
