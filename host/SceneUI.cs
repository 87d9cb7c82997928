/*
 * Builds the NGUI hierarchy under an inactive "UI Root": Screen<T> makes one object per UIState
 * type, gets a dictionary of handler-named objects from Handlers, passes the screen and that
 * dictionary to an optional callback, and calls Fill last. The callbacks create each screen's
 * labels, sliders, tweens and templates and set them into the screen's fields by name. Because
 * they look buttons up by handler name through the dictionary indexer, a missing handler throws
 * KeyNotFoundException. The HUD, mission list, upgrades and daily rewards have their own builders
 * below.
 */
using System.Collections.Generic;
using Lanbenex;
using UnityEngine;
using static Build;

// The NGUI root: one child per screen, the start screen first, each with the widgets its fields name and a control per handler.
public static partial class GameScene
{
    static void BuildUI()
    {
        var root = Obj("UI Root", null, false);
        root.AddComponent<UIRoot>();
        Screen<StartMenuUIState>(root);
        Screen<MainUIState>(root, (s, b) =>
        {
            // The price label is a child of the unlock button, so it moves and hides with that
            // button.
            var price = Obj("labPrice", b["OnUnlockClicked"]).AddComponent<UILabel>();
            Set(s, "btnPlay", b["OnButtonPlayClicked"], "btnUnlock", b["OnUnlockClicked"], "labPrice", price,
                "AllCharacterPurchaseAmount", CharacterPrices, "UserCoins", Text(s.gameObject, "UserCoins"));
        });
        Screen<PreGameUIState>(root);
        // The boosts are clicked through boostSprite and megaBoostSprite, which the HUD shows when they are owned.
        Screen<GameHudUIState>(root, (s, b) => Hud(s), "BoostClicked", "MegaBoostClicked");
        Screen<TutorialHudUIState>(root, (s, b) =>
        {
            // Arrows are named by casting 0 to 4 to TutorialArrowsOptions; an index with no enum
            // member would name its arrow by the number instead.
            var arrows = new GameObject[5];
            // Each arrow flashes, then hides itself.
            for (int i = 0; i < arrows.Length; i++)
                (arrows[i] = Obj(((TutorialArrowsOptions)i).ToString(), s.gameObject).Tween<TweenScale>(0.5f).gameObject).Add<DisableAfterTween>("disableAfterTime", 1.5f);
            var flying = Obj("tutorialFlyingMsg", s.gameObject);
            Set(s, "tutorialArrowsTweener", arrows, "SkipTutorialBtn", b["SkipTutorialButtonClicked"], "tutorialFlyingMsg", flying.AddComponent<UILabel>(),
                "tutorialFlyingMsgTween", flying.Tween<TweenScale>(1.5f));
        });
        Screen<PauseUIState>(root);
        Screen<ContinueUIState>(root, (s, b) =>
        {
            var progress = Obj("progress", s.gameObject);
            progress.AddComponent<UISlider>();
            // The countdown slider's tween runs from 1 to 0 over 5 seconds, and its end calls
            // ContinueCountdownFinished on the screen.
            var tween = progress.Tween<TweenProgress>(5f, "from", 1f, "to", 0f);
            EventDelegate.Add(tween.onFinished, s.ContinueCountdownFinished);
            Set(s, "tweenProgress", tween, "btnOK", b["OnOKClicked"], "btnYes", b["OnYesClicked"], "btnSkip", b["OnSkipClicked"]);
        });
        Screen<GameOverUIState>(root, (s, b) =>
        {
            var missions = Obj("Missions", s.gameObject);
            var details = Obj("Details", s.gameObject);
            Set(s, "missions", MissionList(missions), "tweenerMissions", missions.Tween<TweenPosition>(0.3f),
                "tweenerDetails", details.Tween<TweenPosition>(0.3f), "tweenerBtnMissions", b["ShowMissionsClicked"].Tween<TweenScale>(0.3f),
                "btnDetails", b["ShowDetailsClicked"].GetComponent<UIButton>());
            // The missions' slide calls TweenFinished each time it ends, as the old menus' tweens do.
            EventDelegate.Add(s.tweenerMissions.onFinished, () => s.SendMessage("TweenFinished"));
            // The five run-result labels sit under Details, so they move with tweenerDetails.
            foreach (var f in new[] { "thisRunScore", "thisRunDistance", "thisRunCoins", "multiplyer", "deathDetail" })
                Set(s, f, Text(details, f));
        });
        Screen<PopupUIState>(root, (s, b) =>
        {
            foreach (var k in new[] { "Yes", "No", "OK" })
            {
                // Keys are OnButtonYesClicked, OnButtonNoClicked and OnButtonOKClicked; the OK
                // label is named OkLabel while the others become YesLabel and NoLabel, each name
                // serving as both the child's name and the field it is set into.
                var button = b["OnButton" + k + "Clicked"];
                var label = k == "OK" ? "OkLabel" : k + "Label";
                Set(s, k, button, label, Obj(label, button).AddComponent<UILabel>());
            }
            Set(s, "Close", b["OnButtonCloseClicked"]);
        });
        Screen<StoreUIState>(root, (s, b) => { Set(s, "UserCoins", Text(s.gameObject, "UserCoins")); Shop(s, b); });
        Screen<UpgradesUIState>(root, (s, b) => Upgrades(s, b));
        Screen<SettingsUIState>(root, Settings);
        Screen<MissionUIState>(root, (s, b) => MissionScreen(s));
        Screen<DailyChallengeUIState>(root, (s, b) => DailyRewards(s.gameObject));
        Screen<FriendsUIState>(root, Friends);
        Screen<ActivityIndicatorUIState>(root);
        // The loading screen is not a UIState, so it gets no handler dictionary and no Fill.
        Obj("SimpleLoadingScreen", root).AddComponent<SimpleLoadingScreen>();
        // The screens wake and hide themselves first; the manager then registers them and begins the first.
        root.SetActive(true);
        root.AddComponent<UIManager>();
    }

    static void Screen<T>(GameObject root, System.Action<T, Dictionary<string, GameObject>> widgets = null, params string[] throughWidgets) where T : UIState
    {
        // The object takes the type's name, and Fill runs only after the callback has set its
        // fields.
        var screen = Obj(typeof(T).Name, root).AddComponent<T>();
        var buttons = Handlers(screen, throughWidgets);
        if (widgets != null) widgets(screen, buttons);
        Fill(screen, "Tweener", "UserCoins", "scoresBGRef", "coinsBGRef");
    }

    static void Hud(GameHudUIState s)
    {
        var go = s.gameObject;
        // Two meters, bonusMeter1 and bonusMeter2, are each a sprite driven as a FilledSprite
        // value.
        var meters = new ValueEditScript[2];
        for (int i = 0; i < 2; i++)
        {
            var m = Obj("bonusMeter" + (i + 1), go);
            m.AddComponent<UISprite>();
            meters[i] = m.Add<ValueEditScript>("ObjectType", ValueEditObjects.FilledSprite);
        }
        var multiplier = Text(go, "thisRunMultiplier");
        var bounce = multiplier.gameObject.AddComponent<BounceTweenScript>();
        // The multiplier's 0.2 s scale tween reports its end to BounceTweenScript.TweenFinished.
        EventDelegate.Add(multiplier.gameObject.Tween<TweenScale>(0.2f).onFinished, bounce.TweenFinished);
        var bonus = Text(go, "bonusScore");
        var achievement = Obj("achievement", go);
        var highScore = Obj("HighScore", go);
        highScore.AddComponent<UILabel>();
        var countDown = Obj("CountDown", go);
        countDown.AddComponent<UILabel>();
        countDown.Tween<TweenScale>(1f);
        // The flying coins are built inactive, and the coin under them stays inactive after
        // coins.SetActive(true) because its own active flag is false; it is the template passed as
        // coinPrefab.
        var coins = Obj("flyingCoins", go, false);
        var coin = Obj("coin", coins, false);
        coin.AddComponent<UISprite>();
        // The 0.5 s flight is given three start offsets (the centre, or 100 units left or right)
        // and an end range from (-200, 300) to (-150, 320); the 0.1 s below is the
        // DisableAfterTween delay.
        var flight = coin.Tween<TweenPositionWithRange>(0.5f, "fromOptions", new[] { Vector3.zero, new Vector3(-100, 0, 0), new Vector3(100, 0, 0) },
            "toMin", new Vector3(-200, 300, 0), "toMax", new Vector3(-150, 320, 0));
        coin.Add<DisableAfterTween>("disableAfterTime", 0.1f, "positionTweener", flight);
        var generator = coins.Add<FlyingCoinGeneratorScript>("coinPrefab", coin, "coinsToSave", 5,
            "spriteNames", new[] { "coin1", "coin2", "coin3", "coin4", "coin5", "coin6" });
        coins.SetActive(true);
        Set(s, "bonusMeter1", meters[0], "bonusMeter2", meters[1], "thisRunMultiplier", multiplier,
            "bonusScore", bonus.gameObject.Tween<TweenScale>(0.5f), "achivementTweener", achievement.Tween<TweenScale>(1f),
            "achivementsMsgLable", Obj("achivementsMsgLable", achievement).AddComponent<UILabel>(),
            "HighScoreObject", highScore.Tween<TweenScale>(1f),
            "CountDown", countDown.Add<CountDownScript>("startCounterValue", 3, "stopCounterValue", 0), "flyingCoinsObj", generator);
    }

    // Item rows of the mission list come from one template row.
    static UIMissionItems MissionList(GameObject parent)
    {
        // The row sits under a List child of the parent; MissionRow gives its ok child a collider
        // and a ClickMessage, so a click sends OnReward up to the row before it becomes the
        // ItemTemplate.
        var item = Obj("Item", Obj("List", parent)).AddComponent<UIMissionItem>();
        Fill(item);
        MissionRow(item);
        return parent.Add<UIMissionItems>("ItemTemplate", item.gameObject);
    }

    /// <summary>
    /// The two arrays are parallel: index i pairs an item with its handler key, such as 5 with
    /// Invisibility and InvisiblityClicked, and each handler name must match a key of b exactly or
    /// the lookup throws.
    /// </summary>
    static readonly string[] UpgradeItems = { "Resurrection", "Boost", "MegaBoost", "MegaCoin", "Magnet", "Invisibility", "BoostValue", "CoinValue" };
    static readonly string[] UpgradeHandlers = { "ResurrectionClicked", "BoostClicked", "MegaBoostClicked", "MegaCoinClicked", "MagnetClicked", "InvisiblityClicked", "BoostPowerClicked", "CoinValueClicked" };

    // Each item shows its level, its price (in a price box) and its description; its buy button carries the Upgrade/Max label.
    static void Upgrades(UpgradesUIState s, Dictionary<string, GameObject> b)
    {
        var prices = new UILabel[UpgradeItems.Length];
        var buys = new UILabel[UpgradeItems.Length];
        for (int i = 0; i < UpgradeItems.Length; i++)
        {
            var name = UpgradeItems[i];
            var item = Obj(name, s.gameObject);
            // The price label sits inside NamePriceBox, for example BoostPriceBox holding
            // BoostPrice; prices and buys keep the item order of UpgradeItems.
            var price = Text(Obj(name + "PriceBox", item), name + "Price");
            prices[i] = price.GetComponent<UILabel>();
            // Six description keys, Desc-Level0 to Desc-Level5, go to the handler along with the
            // level, price and info labels.
            Set(s, name, item.Add<MultipleDataHandlerScript>("floatValueObject", Text(item, name + "Level"), "TextValueObject", price,
                "ItemDescriptionObject", Text(item, name + "Info"), "Descriptions", new[] { "Desc-Level0", "Desc-Level1", "Desc-Level2", "Desc-Level3", "Desc-Level4", "Desc-Level5" }));
            var buy = b[UpgradeHandlers[i]];
            buy.AddComponent<UIButtonEnabled>();
            buys[i] = Obj(name + "Buy", buy).AddComponent<UILabel>();
        }
        Set(s, "coinRequiredLabel", prices, "btnBuyLabel", buys, "UserCoins", Text(s.gameObject, "UserCoins"));
    }

    static void DailyRewards(GameObject screen)
    {
        var panel = Obj("DailyRewards", screen);
        var receive = Button(panel, "btnReceive");
        receive.AddComponent<UIButtonEnabled>();
        var days = new List<Transform>();
        // Seven day panels, Day1 to Day7, each get a rewards label and a day label; rewards lists
        // one value per day in the same order, 100 for the first and 1000 for the seventh.
        for (int i = 1; i <= 7; i++)
        {
            var day = Obj("Day" + i, panel);
            Obj("labRewards", day).AddComponent<UILabel>();
            Obj("labDay", day).AddComponent<UILabel>();
            days.Add(day.transform);
        }
        Fill(panel.Add<DailyRewards>("btnReceive", receive, "days", days,
            "rewards", new List<int> { 100, 200, 300, 400, 500, 750, 1000 }));
    }
}
