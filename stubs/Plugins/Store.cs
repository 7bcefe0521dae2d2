// Stand-in for the app store's in-app billing that ShoppingController buys through. It answers every
// purchase unpaid; only a test's own call to AnswerPaid makes it answer paid.
using UnityEngine;

public static class Store
{
    static bool answerPaid;

    /// <summary>For tests only: whether later purchases come back paid.</summary>
    public static void AnswerPaid(bool paid) { answerPaid = paid; }

    /// <summary>Asks to buy the product; true when it was paid for.</summary>
    public static bool Buy(string sku)
    {
        Debug.Log("Store: buy " + sku + (answerPaid ? ", paid" : ", unpaid"));
        return answerPaid;
    }
}
