/*
 * Buy sends the ProductID's enum name to Store as the product id, and ProcessPurchase parses that
 * same name back, so the enum names are the store ids. Each paid product maps to one IAPController
 * grant method, and a failed purchase only resets IAPController's buying flag.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Asks the store for a product and grants it through IAPController once it is paid.
/// </summary>
public class PurchaserController : MonoBehaviour, IStoreListener
{
    private static PurchaserController _instance;

    public static PurchaserController Instance
    {
        get
        {
            if (!_instance) _instance = FindObjectOfType<PurchaserController>();
            return _instance;
        }
    }

    public void Buy(ProductID product)
    {
        Store.InitiatePurchase(product.ToString(), this);
    }

    public void ProcessPurchase(string productId)
    {
        // Enum.Parse is case-sensitive and throws ArgumentException for a name not in ProductID,
        // so an id coming back must match an enum name exactly.
        switch (Enum.Parse<ProductID>(productId))
        {
            case ProductID.paint:
                IAPController.Instance.BoughtPaintGarage();
                break;
            case ProductID.dyno:
                IAPController.Instance.BoughtDynoGarage();
                break;
            case ProductID.paintAndDyno:
                IAPController.Instance.BoughtPaintAndDynoGarage();
                break;
            case ProductID.drive:
                IAPController.Instance.BoughtDrive();
                break;
            case ProductID.bonus:
                IAPController.Instance.BoughtBonus();
                break;
            case ProductID.money:
                IAPController.Instance.BoughtMoney();
                break;
            case ProductID.moneyAndBonus:
                IAPController.Instance.BoughtMoneyAndBonus();
                break;
            case ProductID.ultimate:
                IAPController.Instance.BoughtEverything();
                break;
        }
    }

    public void OnPurchaseFailed(string productId)
    {
        // Nothing is granted on failure, and clearing buying is the only change.
        IAPController.Instance.buying = false;
    }
}
