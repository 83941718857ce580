/*
 * Builds the shop scene: the Peppa and Dji skeletons, a hidden not-enough-coins window, eight
 * clothes items, a diamond-shovel item, the coin count and a back button. Each clothes item and
 * its buttons route to one ShopClothes, which is given its kind, owner, price and the shared
 * window. The shovel and coin counts are ShopItem objects keyed by a string.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The clothes shop for both characters, diamond shovels for coins, the coins and a way back.</summary>
    public static void Shop()
    {
        Kit.MainCamera();
        var peppa = Kit.Skeleton("Peppa", null, -5, -1);
        peppa.gameObject.Add<PeppaShop>(p => p.Animator = peppa);
        var dji = Kit.Skeleton("Dji", null, 5, -1);
        dji.gameObject.Add<DjiShop>(d => d.Animator = dji);
        var canvas = Kit.Ui("Canvas");
        canvas.Add<Canvas>();
        var window = Kit.Ui("NotEnoughMoney", canvas);
        Kit.Label("Text", window, "Not enough coins");
        Kit.Btn("OK", window, () => window.SetActive(false), 0, -100);
        // The window starts hidden, and its OK button hides it again.
        window.SetActive(false);
        foreach (ShopClothes.ClothesFor who in new[] { ShopClothes.ClothesFor.Peppa, ShopClothes.ClothesFor.Dji })
            for (int i = 0; i < 4; i++)
            {
                // The costume picture, the price button and the checkbox all tap BtnListener.
                var item = Kit.Btn(who + "_" + (ShopClothes.Clothes)i, canvas, null, -600 + 400 * i, who == ShopClothes.ClothesFor.Peppa ? 250 : -50);
                var shop = item.gameObject.Add<ShopClothes>();
                item.onClick.AddListener(shop.BtnListener);
                var btn = Kit.Btn("Btn", item.gameObject, shop.BtnListener, 0, -100);
                // Btn and Checkbox share the same spot and the same listener.
                var box = Kit.Btn("Checkbox", item.gameObject, shop.BtnListener, 0, -100);
                shop.clothes = (ShopClothes.Clothes)i;
                shop.clothesFor = who;
                // Prices rise by 50 per item: 50, 100, 150 and 200.
                shop.Price = 50 * (i + 1);
                shop.Btn = btn;
                shop.Checkbox = box;
                shop.Checkmark = Kit.Ui("Checkmark", box.gameObject).Add<Image>();
                shop.BtnText = Kit.Label("Text", btn.gameObject);
                shop.NotEnoughMoneyWindow = window;
            }
        var shovel = Kit.Ui("DiamondShovel", canvas, 0, -350);
        var buy = Kit.Btn("Buy", shovel, null, 0, -80);
        // The listener is the Buy of the ShopItem made in this same call, which sells one shovel
        // for a price of 30.
        buy.onClick.AddListener(shovel.Add<ShopItem>(s =>
        {
            s.StringKey = "diamondShovel";
            s.Price = 30;
            s.CountProduct = 1;
            s.BtnBuy = buy;
            s.PriceText = Kit.Label("Price", buy.gameObject);
            s.CountItem = Kit.Label("Count", shovel);
        }).Buy);
        // The coins are shown by an item whose count is the "Coin" key (no button).
        var coins = Kit.Ui("Coins", canvas, 700, 450);
        coins.Add<ShopItem>(s =>
        {
            s.StringKey = "Coin";
            s.BuyForCash = true;
            s.CountItem = Kit.Label("Count", coins);
            s.PriceText = Kit.Label("Price", coins);
            // Only the count is shown; the price label is hidden.
            s.PriceText.gameObject.SetActive(false);
        });
        Kit.Btn("Back", canvas, null, -800, 450).gameObject.Add<GoToSceneButton>(g => g.target = FenveFen.Scenes.MainMenu);
    }
}
