using System;
using UnityEngine;

/// <summary>
/// A store product, or a count that buying one raises. Every product keeps a count in PlayerPrefs,
/// so what was bought is kept across runs: buying raises the count of the product named as its
/// target (itself unless given) by amount, then OnBuy fires.
/// </summary>
public class BaseProduct
{
    public readonly string storeId;
    public event Action OnBuy;

    private readonly BaseProduct target;
    private readonly int amount;

    public BaseProduct(string storeId, BaseProduct target = null, int amount = 1)
    {
        this.storeId = storeId;
        this.target = target ?? this;
        this.amount = amount;
    }

    public bool WasPurchased()
    {
        return RemainingUses() > 0;
    }

    public int RemainingUses()
    {
        return PlayerPrefs.GetInt("Product_" + storeId, 0);
    }

    /// <summary>
    /// Takes count uses; false, and nothing taken, when fewer remain.
    /// </summary>
    public bool Consume(int count)
    {
        int uses = RemainingUses();
        if (uses < count)
        {
            return false;
        }
        PlayerPrefs.SetInt("Product_" + storeId, uses - count);
        return true;
    }

    public void Bought()
    {
        PlayerPrefs.SetInt("Product_" + target.storeId, target.RemainingUses() + amount);
        if (OnBuy != null)
        {
            OnBuy();
        }
    }
}
