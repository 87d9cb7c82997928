/*
 * Exercises buying upgrades, the store's daily share reward and its coin packs, and the game-over
 * buttons. Coins and prices are read from the show output with Kit.Get, and logged output is
 * captured with Kit.Log. Buy ties each purchase to the price shown just before the click. Fixed
 * totals such as 17600 and 100 then check that the sums also add up across purchases.
 */
using System;
using Lanbenex;
using UnityEngine;
using Xunit;

// The upgrade shop and the store, driven from the main menu through the screens' buttons, and the game-over screen's outside services.
public class ShopTests
{
    // Buys one item and checks that the coins went down by the price the screen showed.
    static void Buy(Commands c, string handler, string item)
    {
        // Both values are read before the click, because the price line can change or disappear
        // after buying (Magnet's is gone once it reaches max).
        float coins = c.Get("coins"), price = c.Get(item + "Price");
        c.Run("click " + handler);
        Assert.Equal(coins - price, c.Get("coins"));
    }

    [Fact]
    public void UpgradesAreBoughtWithCoinsUpToMaxThenOutOfMoney()
    {
        // 20600 coins: the three utilities take 3000 (leaving 17600), the four single buys take
        // 2000, and Magnet takes 500+1000+2000+4000+8000=15500. That leaves 100, too few for the
        // next CoinValue level.
        var c = Kit.Menu(coins: 20600);
        c.Run("click OnButtonUpgradesClicked");
        Assert.Equal("UpgradesUIState", c.Screen());
        Buy(c, "ResurrectionClicked", "Resurrection");
        Buy(c, "BoostClicked", "Boost");
        Buy(c, "MegaBoostClicked", "MegaBoost");
        Assert.Equal(1, DataManager.Instance.GetUtilityData(UtilitiesTypes.SmokeAndMirrors).purchasedCount);
        Assert.Equal(1, DataManager.Instance.GetUtilityData(UtilitiesTypes.NinjaDash).purchasedCount);
        Assert.Equal(1, DataManager.Instance.GetUtilityData(UtilitiesTypes.NinjaSprint).purchasedCount);
        Assert.Equal(17600, c.Get("coins"));

        // Invisibility and BoostValue have handler names that differ from their price keys, so
        // they are mapped; every other item's handler is its key plus Clicked.
        foreach (var p in new[] { "MegaCoin", "Invisibility", "BoostValue", "CoinValue" })
            Buy(c, p == "Invisibility" ? "InvisiblityClicked" : p == "BoostValue" ? "BoostPowerClicked" : p + "Clicked", p);
        Assert.Equal(1f, c.Get("CoinValueLevel"));

        // Magnet's price doubles from 500 at each level; after the fifth buy its price line is
        // gone and the button is disabled.
        foreach (var price in new[] { 500, 1000, 2000, 4000, 8000 })
        {
            Assert.Equal(price, c.Get("MagnetPrice"));
            Buy(c, "MagnetClicked", "Magnet");
        }
        var s = c.Show();
        Assert.Contains("MagnetBuy: Max", s);
        Assert.Contains("MagnetLevel: 5", s);
        Assert.DoesNotContain("MagnetPrice", s);
        Assert.Equal("MagnetClicked is disabled", c.Run("click MagnetClicked"));
        Assert.True(Array.Find(AchievementManager.Instance.Achievements, a => a.Name == "Fully Upgrade Vortex Powerup").Earned);
        Assert.Equal(100, c.Get("coins"));

        // With only 100 coins the click spends nothing and opens a prompt whose Yes leads to the
        // store.
        c.Run("click CoinValueClicked");
        Assert.Contains("Not enough coins. Get more coins?", c.Show());
        Assert.Equal(100, c.Get("coins"));
        c.Run("click OnButtonYesClicked");
        Assert.Equal("StoreUIState", c.Screen());
    }

    // On a fresh install the first status looked up may be a locked character's: it stays locked and keeps its price.
    [Fact]
    public void ALockedCharacterLookedUpFirstStaysLocked()
    {
        var c = Kit.Returning();
        // Looking up Character2's status before any screen has read the characters is the case
        // under test; the character screen, moved right once, must still show price 1000.
        Assert.False(DataManager.Instance.GetCharactersStatus(PlayerCharacters.Character2));
        c.Run("click OnButtonTapToPlayClicked");
        c.Run("click OnRightClicked");
        Assert.Contains("labPrice: 1000", c.Show());
    }

    [Fact]
    public void StoreSharesOnceADayAndSellsPacksUnpaid()
    {
        var c = Kit.Menu();
        // The log stays captured for the whole test; the finally block turns the paid flag back
        // off so that later tests see purchases as unpaid.
        using var log = new Kit.Log();
        try
        {
            c.Run("click BaseUIStore");
            Assert.Equal("StoreUIState", c.Screen());
            // Yes logs in to Facebook, and the 30 frames let the login reward and the share
            // complete before OK is clicked.
            c.Run("click OnFacebookClicked");
            c.Run("click OnButtonYesClicked");
            c.Run("frames 30");
            c.Run("click OnButtonOKClicked");
            Assert.Equal("StoreUIState", c.Screen());
            Assert.Equal(1000, c.Get("coins")); // 500 for the first login, 500 for the share
            c.Run("click OnFacebookClicked");
            c.Run("frames 10");
            Assert.Contains("Shared!", c.Show());
            c.Run("click OnButtonOKClicked");
            Assert.Equal(1000, c.Get("coins"));
            // Moving the last share time back one day makes the next share count as a new day, so
            // it pays another 500.
            FacebookInitialize.Utils.ShareDT = FacebookInitialize.Utils.ShareDT.AddDays(-1);
            c.Run("click OnFacebookClicked");
            c.Run("frames 10");
            c.Run("click OnButtonOKClicked");
            Assert.Equal(1500, c.Get("coins"));

            // mark keeps the current log length so that the final check looks only at output
            // written after this point.
            var mark = log.ToString().Length;
            var s = c.Show();
            for (int i = 1; i <= 4; i++) Assert.Contains("PackPrice" + i + ": $0.99", s);
            c.Run("click CoinsPackage2");
            Assert.Contains("IapAdapter: coins_pack_2 not paid", log.ToString());
            c.Run("click OnRestoreClicked");
            // While unpaid, neither the pack click nor restore adds coins; the purchase only logs
            // that it was not paid.
            Assert.Equal(1500, c.Get("coins"));
            BillingService.SetTestPaid(true);
            c.Run("click CoinsPackage2");
            // PackCoins is zero-based, so index 1 holds the coins of pack 2.
            Assert.Equal(1500 + GameScene.PackCoins[1], c.Get("coins"));
            c.Run("click OnToggleValueChange");
            s = c.Show();
            Assert.Contains("labTitle: Earn Coins", s);
            Assert.DoesNotContain("PackPrice", s);
            c.Run("click BaseUIGoBack");
            // Leaving after a paid purchase must not log the exit-without-purchase event.
            Assert.DoesNotContain("store_exit_without_purchase", log.ToString().Substring(mark));
        }
        finally
        {
            BillingService.SetTestPaid(false);
        }
    }

    [Fact]
    public void GameOverTweetsTheHighScoreShowsTheLeaderboardsAndAsksForARatingEveryFifthPlay()
    {
        var c = Kit.Play();
        c.ToGameOver();
        // ReviewPlays set to 4 makes the next Play Again the fifth play, which brings up the
        // rating prompt.
        PlayerPrefs.SetInt("ReviewPlays", 4);
        using var log = new Kit.Log();
        c.Run("click OnTweetClicked");
        // The tweet text is the highest score, and the logged URL line ends right after it.
        Assert.Contains("OpenURL: https://twitter.com/intent/tweet?text=" + StatsManager.Instance.HighestScore + "\n", log.ToString());
        c.Run("click OnGameCenterClicked");
        Assert.Contains("Show Leaderboard UI []", log.ToString());
        c.Run("click OnPlayAgainClicked");
        Assert.Matches(@"title: Rate the game\s+content: Enjoying the run\?", c.Show());
        c.Run("click OnButtonYesClicked");
        // Yes on the rating prompt opens the default review URL.
        Assert.Contains("OpenURL: " + PluginsManager.ReviewDefault + " \n", log.ToString());
    }
}
