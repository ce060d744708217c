using UnityEngine;

/// <summary>
/// Persistent singleton between the game and the store. It sits before SaveLoadController on the
/// splash object, so it is awake when SaveLoadController's Awake asks it.
/// </summary>
public class PurchaseController : MonoBehaviour
{
    public static PurchaseController instance;

    private void Awake()
    {
        MakeSingleton();
    }

    private void MakeSingleton()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public bool IsProductPurchased(string id)
    {
        return Store.IsOwned(id);
    }

    /// <summary>
    /// A confirmed purchase updates the owned levels and, inside a level, rewires its next-level
    /// button. A refused one changes nothing.
    /// </summary>
    public void BuyProductID(string id)
    {
        if (Store.Purchase(id))
        {
            SaveLoadController.instance.UpdateLevelsBoughtByMoney();
            if (GameplayMenuController.instance != null)
            {
                GameplayMenuController.instance.BuySuccess();
            }
        }
    }
}
