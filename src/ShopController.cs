/*
 * Static entry points for buying levels. Money purchases go to PurchaseController by product id,
 * while BuyWithStars spends 500 stars directly on SaveLoadController's state and saves.
 */
using UnityEngine;

public static class ShopController
{
    public static void Buy(int id)
    {
        // Paid level ids start at level 3, so level 3 maps to LEVEL_IDS[0].
        PurchaseController.instance.BuyProductID(MyConstants.LEVEL_IDS[id - 3]);       
    }

    public static bool BuyWithStars(int id)
    {
        if(SaveLoadController.instance.stars >= 500)
        {
            SaveLoadController.instance.stars -= 500;
            SaveLoadController.instance.levelsBoughtByStars[id] = true;
            SaveLoadController.instance.CheckAdsAllowed();
            SaveLoadController.instance.Save();
            return true;
        }
        return false;
    }

    public static void BuyAll()
    {
        PurchaseController.instance.BuyProductID(MyConstants.ALL_LEVELS_ID);
    }
}
