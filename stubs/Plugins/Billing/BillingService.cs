// Stand-in for the store's billing service: every purchase answers unpaid unless a test has called SetTestPaid(true).
using System;
using System.Collections.Generic;
using System.Linq;

public static class BillingService
{
    static bool testPaid;

    public static void SetTestPaid(bool paid) { testPaid = paid; }

    public static void Purchase(string productId, Action<string, bool> onResult) { onResult(productId, testPaid); }

    public static void RequestProducts(string[] ids, Action<Dictionary<string, string>> onResult)
    {
        onResult(ids.Distinct().ToDictionary(id => id, id => "$0.99"));
    }

    public static void RestoreTransactions(Action<string[]> onRestored) { onRestored(new string[0]); }
}
