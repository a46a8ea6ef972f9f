// Stand-in for the in-app purchase service: a purchase request is logged and always answered unpaid.
using System;
using UnityEngine;

public class IAPManager
{
    // A test may put a subclass here that pays.
    public static IAPManager Instance { get; set; } = new IAPManager();

    // Never calls onPaid.
    public virtual void Buy(Action onPaid)
    {
        Debug.Log("billing: buy requested, unpaid");
    }
}
