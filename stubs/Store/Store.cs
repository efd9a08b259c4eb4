// Stand-in for the platform billing service (in-app purchases cannot be paid here).
using UnityEngine;

public static class Store
{
    /// <summary>
    /// Stand-in setting: false (unpaid) unless a test's own call sets it.
    /// </summary>
    public static bool Paid;

    static Store()
    {
        Engine.Resetting += () => Paid = false;
    }

    /// <summary>
    /// Asks the store to buy a product; true only when it was paid.
    /// </summary>
    public static bool Purchase(string productId)
    {
        Engine.Record("Purchase " + productId + (Paid ? ": paid" : ": unpaid"));
        return Paid;
    }
}
