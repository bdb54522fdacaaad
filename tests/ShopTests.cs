/*
 * Buys products through the store buttons with the store answering unpaid or paid. The checks
 * cover what each product grants and which offers then hide. Seeded draws show which products
 * ShowBuyOffer still offers, and the slide-out offer opens the modal with its price and cart type.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : GameTest
{
    IAPController Shop => IAPController.Instance;
    ModalPanelController Modal => ModalPanelController.Instance;

    [Fact]
    public void BuyButtonsWithTheStoreUnpaidGrantNothing()
    {
        // Prices are read from the offer texts even while the store answers unpaid.
        Assert.Equal("BUY $1.99", Shop.PaintBuyText.text);
        Assert.Equal("BUY $9.99", Shop.UltimateBundleOfferText.text);
        foreach (string button in new[] { "buyPaint", "buyDyno", "buyDynoAndPaint", "buyDriveForFree", "buyBonus", "buyMoney", "buyMoneyAndBonus", "buyEverything" })
        {
            Click(button);
            // With no payment, no click leaves a purchase in progress or grants anything, and all
            // four offers stay up.
            Assert.False(Shop.buying);
        }
        Assert.False(Shop.BoughtAnything || Shop.BoughtPaintAndDyno || Shop.BoughtEverythingFlag);
        Assert.Equal(0, StateController.Instance.Garage.Level);
        Assert.Equal(0, StateController.Instance.PaintGarage.Level);
        Assert.Equal(0, MoneyController.Instance.money);
        Assert.Equal(1, Shop.EarningsBonus);
        Assert.True(Shown("PaintOffer") && Shown("DynoOffer") && Shown("DriveForFreeOffer") && Shown("UltimateBundleOffer"));
    }

    [Fact]
    public void SingleProductsGrantTheirGoodsAndTogetherCountAsEverything()
    {
        Store.AnswerPaid(true);
        Click("buyPaint");
        // A paid paint job raises the garage to 50 and builds the paint garage at once.
        Assert.True(Shop.buying);
        Assert.Equal(50, StateController.Instance.Garage.Level);
        Assert.Equal(1, StateController.Instance.PaintGarage.Level);
        Assert.False(Shown("PaintOffer"));
        // The buying flag stays set for about two seconds: still set at 1.9 s, clear by 2.1 s.
        Wait(1.9f);
        Assert.True(Shop.buying);
        Wait(0.2f);
        Assert.False(Shop.buying);

        Click("buyDyno");
        Assert.Equal(1, StateController.Instance.Dyno.Level);
        Assert.False(Shown("DynoOffer"));
        Click("buyDriveForFree");
        Assert.Equal(0, GameController.Instance.DriveCost);
        // Paint, dyno and a free drive are not yet everything, so the bundle offer stays shown.
        Assert.False(Shop.BoughtEverythingFlag);
        Assert.True(Shown("UltimateBundleOffer"));

        Click("buyBonus");
        Assert.Equal(2, Shop.EarningsBonus);
        Assert.False(Shown("EarningsBonusOffer") || Shown("MoneyAndBonusOffer"));
        // Adding the earnings bonus completes the set, and the bundle offer hides.
        Assert.True(Shop.BoughtEverythingFlag);
        Assert.False(Shown("UltimateBundleOffer"));
        // After everything is bought, the slide-out offer does not appear even after 301 s.
        Wait(301);
        Assert.False(Shown("BuyOffer"));
    }

    [Fact]
    public void PaintAndDynoBundleRaisesTheOfficeAndBuildsBoth()
    {
        Store.AnswerPaid(true);
        Click("buyDynoAndPaint");
        Assert.Equal(55, StateController.Instance.Office.Level);
        Assert.Equal(50, StateController.Instance.Garage.Level);
        Assert.Equal(1, StateController.Instance.PaintGarage.Level);
        Assert.Equal(1, StateController.Instance.Dyno.Level);
        // The bundle sets the office to level 55, and the office model switches to the matching
        // mesh.
        Assert.Equal("Models/Buildings/Office Model 55", BuildingModelController.Instance.officeModel.GetComponent<UnityEngine.MeshFilter>().sharedMesh.name);
        Assert.False(Shown("DynoAndPaintOffer") || Shown("PaintOffer") || Shown("DynoOffer"));
    }

    [Fact]
    public void MoneyAndMoneyWithBonusGrantOneDayOfIncome()
    {
        Store.AnswerPaid(true);
        Assert.Equal(1e7, Shop.moneyToBuy);
        Click("buyMoney");
        // Buying money grants moneyToBuy (1e7) without touching the per-tap amount of 5.
        Assert.Equal(1e7, MoneyController.Instance.money);
        Assert.Equal(5, MoneyController.Instance.rppt);
        Click("buyMoneyAndBonus");
        // Money with bonus adds another 1e7 and doubles the per-tap amount to 10.
        Assert.Equal(2e7, MoneyController.Instance.money);
        Assert.Equal(10, MoneyController.Instance.rppt);
        Assert.False(Shown("MoneyAndBonusOffer") || Shown("EarningsBonusOffer"));
    }

    [Fact]
    public void DriveBoughtWhileItsOfferIsOpenStartsTheDrive()
    {
        game.Scene.Pause(true);
        // A garage level of 50 in the save lets the drive offer show after the 31 s wait.
        ChangeSave("sc", save => save.GarageLvl = 50);
        Restart();
        Wait(31);
        Assert.True(Shown("DriveOffer"));
        Store.AnswerPaid(true);
        // Buying the free drive while its offer is open closes the offer and starts a drive
        // costing 0.
        Click("buyDriveForFree");
        Assert.False(Shown("DriveOffer"));
        Assert.Equal(0, GameController.Instance.DriveCost);
        RunUntil(() => GameController.Instance.gameState == GameState.DriveToRace, 30);
    }

    [Fact]
    public void UltimateBundleGrantsEverything()
    {
        Store.AnswerPaid(true);
        // The ultimate bundle grants the office, dyno, free drive, bonus and money all at once.
        Click("buyEverything");
        Assert.True(Shop.BoughtEverythingFlag && Shop.BoughtPaintAndDyno);
        Assert.Equal(55, StateController.Instance.Office.Level);
        Assert.Equal(1, StateController.Instance.Dyno.Level);
        Assert.Equal(0, GameController.Instance.DriveCost);
        Assert.Equal(2, Shop.EarningsBonus);
        Assert.Equal(1e7, MoneyController.Instance.money);
        foreach (string offer in new[] { "PaintOffer", "DynoOffer", "DynoAndPaintOffer", "DriveForFreeOffer", "MoneyAndBonusOffer", "UltimateBundleOffer" })
        {
            Assert.False(Shown(offer), offer);
        }
    }

    /// <summary>
    /// The offer (1 to 4) the modal shows, read from its question.
    /// </summary>
    int ShownOffer()
    {
        LanguageController language = LanguageController.Instance;
        // Offers 1 and 2 embed the money amount, so their texts are formatted with the same string
        // that moneyToBuy prints as.
        string money = Shop.moneyToBuy.ToGoodString();
        string[] texts = { string.Format(language.INGAME_BUY_OFFER_1, money), string.Format(language.INGAME_BUY_OFFER_2, money), language.INGAME_BUY_OFFER_3, language.INGAME_BUY_OFFER_4 };
        // The modal shows its question upper-cased. The index is made 1-based, so a question
        // matching none of the texts returns 0.
        return Array.FindIndex(texts, text => text.ToUpper() == Modal.question.text) + 1;
    }

    SortedSet<int> DrawOffers()
    {
        SortedSet<int> offers = new SortedSet<int>();
        for (int seed = 0; seed < 100; seed++)
        {
            // Each seed makes the draw repeatable. Clicking no closes the modal before the next
            // draw.
            UnityEngine.Random.InitState(seed);
            Shop.ShowBuyOffer();
            offers.Add(ShownOffer());
            Click("no");
        }
        return offers;
    }

    [Fact]
    public void BuyOfferRerollsAwayFromOwnedProducts()
    {
        Assert.Equal(new[] { 1, 2, 3, 4 }, DrawOffers());
        Store.AnswerPaid(true);
        Click("buyDynoAndPaint");
        // Offer numbers follow the costs order in the last test: 4 is dyno and paint, 3 the free
        // drive, 2 money and bonus, 1 the bundle. After each purchase the draws must avoid the
        // matching offer.
        Assert.Equal(new[] { 1, 2, 3 }, DrawOffers());
        Click("buyDriveForFree");
        Assert.Equal(new[] { 1, 2 }, DrawOffers());
        Click("buyBonus");
        // After the bonus is bought, the expected set is 1 and 3.
        Assert.Equal(new[] { 1, 3 }, DrawOffers());
    }

    [Fact]
    public void SlideOutOfferOpensTheModalWithItsPrice()
    {
        Assert.False(Shown("BuyOffer"));
        // The slide-out offer appears only after 301 s of play.
        Wait(301);
        Assert.True(Shown("BuyOffer"));
        Click("buyOffer");
        Assert.False(Shown("BuyOffer"));
        Assert.True(Shown("ModalPanel"));
        Assert.Equal(LanguageController.Instance.INGAME_OFFER_FOR_YOU.ToUpper(), Modal.title.text);
        float[] costs = { Shop.UltimateBundleOfferCost, Shop.MoneyAndBonusOfferCost, Shop.DriveForFreeCost, Shop.DynoAndPaintCost };
        // The OK label shows the price of the offer actually drawn, found through ShownOffer.
        Assert.Equal("BUY $" + costs[ShownOffer() - 1], Modal.OKButtonText.text);
        Assert.Equal(CartType.SlideOutOffer, PluginsController.Instance.CartType);
        Click("no");
        // Answering no puts the cart type back to Shop and restores the usual OK label.
        Assert.Equal(CartType.Shop, PluginsController.Instance.CartType);
        Assert.False(Shown("ModalPanel"));
        Assert.Equal(LanguageController.Instance.MODAL_PANEL_OK, Modal.OKButtonText.text);
    }
}
