/*
 * Builds the menu scene's shop by hand and checks the start-up load, buying bows, helmets, skills
 * and arrows, lock progress, the wallet, the statistics page and the Escape exit path. Build wakes
 * MainMenu with 4 helmets and 3 bows and resets Background's private static created flag. It then
 * adds each panel, fills its remaining fields, sets slots, prices and lock targets, and runs one
 * frame. Tests write PlayerPrefs before calling Build, because what the panels show comes from
 * those saved values.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu scene: the start-up load (MainMenu), the shop's panels, the statistics page and the exit page.</summary>
public class ShopTests : MenuSceneTest
{
    ShopInventoryPanel wallet;
    ArrowPanel arrows;
    BowsPanel bows;
    HelmetsPanel helmets;
    SkillsPanel skills;
    EquipOnPlayer player;
    MainMenuStatistics stats;
    ExitScript2 exit;

    /// <summary>Bows at 0, 100, 300 (bow 2 locked below a best of 50); helmets at 0, 50, 500, 500 (helmet 2 locked below 30
    /// apples, helmet 3 below 10 headshots); skills at 30; arrows at 10.</summary>
    void Build()
    {
        var root = Obj("menu");
        // MainMenu is added while the root is inactive, so helmets_count and bows_count are set
        // before it starts.
        root.SetActive(false);
        var menu = root.AddComponent<MainMenu>();
        menu.helmets_count = 4;
        menu.bows_count = 3;
        root.SetActive(true);

        // Background's created flag is static and survives between tests, so it is cleared for
        // each new Background.
        typeof(Background).GetField("created", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Fill(Obj("background").AddComponent<Background>()).background_sprites = Many(4, i => new Sprite());
        wallet = Fill(Obj("wallet").AddComponent<ShopInventoryPanel>());
        player = Obj("player").AddComponent<EquipOnPlayer>();
        player.bows = Many(3, i => Obj("bow"));
        player.helmets = Many(4, i => Obj("helmet"));
        // Each shop slot gets seven children with a Text and a Button. Child 3, the buy button,
        // also holds an icon and a price Text, and child 5 shows lock progress. Tests also read
        // the active state of children 2, 3 and 6.
        GameObject[] Slots(int n) => Many(n, i =>
        {
            var slot = Obj("slot_" + i);
            slot.AddComponent<Image>();
            for (int c = 0; c < 7; c++) Obj("c" + c, slot.transform).AddComponent<Text>().gameObject.AddComponent<Button>();
            Obj("icon", slot.transform.GetChild(3));
            Obj("price", slot.transform.GetChild(3)).AddComponent<Text>();
            return slot;
        });
        bows = Fill(Obj("bows").AddComponent<BowsPanel>());
        bows.equip_on_player = player;
        bows.slots = Slots(3);
        bows.prices = new[] { 0, 100, 300 };
        bows.lock_bestscore_slots = new[] { bows.slots[2] };
        bows.target_bestscore_values = new[] { 50 };
        helmets = Fill(Obj("helmets").AddComponent<HelmetsPanel>());
        helmets.equip_on_player = player;
        helmets.slots = Slots(4);
        helmets.helmets_cost = new[] { 0, 50, 500, 500 };
        helmets.lock_apples_slots = new[] { helmets.slots[2] };
        helmets.target_apples_values = new[] { 30 };
        helmets.lock_headshots_slots = new[] { helmets.slots[3] };
        helmets.target_headshots_values = new[] { 10 };
        helmets.lock_bestscore_slots = new GameObject[0];
        helmets.target_bestscore_values = new int[0];
        skills = Fill(Obj("skills").AddComponent<SkillsPanel>());
        skills.slots_images = Many(6, i => Obj("skill").AddComponent<Image>());
        skills.buy_buttons_for_skills = Many(6, i => Obj("buy").AddComponent<Button>());
        skills.equip_buttons_for_skills = Many(6, i => Obj("equip").AddComponent<Button>());
        skills.skills_cost = new[] { 30, 30, 30, 30, 30, 30 };
        arrows = Fill(Obj("arrows").AddComponent<ArrowPanel>());
        arrows.icons_of_all_weapons = Many(7, i => new Sprite());
        arrows.weapons_slots_icons = Many(3, i => Obj("slot").AddComponent<Image>());
        arrows.delete_buttons = Many(3, i => Obj("delete"));
        arrows.arrows_cost = new[] { 0, 10, 10, 10, 10, 10, 10 };
        arrows.arrows_count_text = Many(6, i => Obj("count").AddComponent<Text>());
        stats = Fill(Obj("statistics").AddComponent<MainMenuStatistics>());
        exit = Fill(Obj("exit").AddComponent<ExitScript2>());
        exit.BuyCoin.AddComponent<Animator>();
        EngineHost.Frame();
    }

    static Button BuyButton(GameObject slot) => slot.transform.GetChild(3).GetComponent<Button>();

    [Fact]
    public void TheMenuLoadsAfterThreeSecondsAndShowsWhatTheShopAndTheRoundSaved()
    {
        PlayerPrefs.SetInt("money_count", 200);
        PlayerPrefs.SetInt("b_qar", -30);
        PlayerPrefs.SetInt("b_qar_k", 90);
        PlayerPrefs.SetInt("total_kills", 4);
        PlayerPrefs.SetInt("background_id", 2);
        Obj("loader").AddComponent<SELNONO_ScenesLoader>();
        Obj("start").AddComponent<Init_Controller>();
        // At 2.9 s no level is loaded yet, and by 3 s MainMenu is.
        EngineHost.Run(2.9f);
        Assert.Equal("", Application.loadedLevelName);
        EngineHost.Run(0.1f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Build();
        // A saved background_id of 2 shows sprite index 1.
        Assert.Same(Background.instance.background_sprites[1], Background.instance.sprite_renderer.sprite);
        bows.Buy(BuyButton(bows.slots[1]));
        arrows.Buy(2);

        // The statics are zeroed and MainMenu is reloaded, so the second Build can show only what
        // was saved.
        PlayerInventory.money_count = PlayerInventory.current_bow_id = 0;
        PlayerInventory.bows.Clear();
        Player_statistics.best_score = Player_statistics.total_kills = 0;
        SELNONO_ScenesLoader.Instance.Load_Scene("MainMenu", false);
        Build();
        // 200 - 100 for bow 1 - 10 for one id 2 arrow purchase leaves 90.
        Assert.Equal("90", wallet.money_count_text.text);
        Assert.True(player.bows[1].activeSelf);
        Assert.Same(arrows.icons_of_all_weapons[2], arrows.weapons_slots_icons[1].sprite);
        Assert.Equal("x 5", arrows.arrows_count_text[1].text);
        // The best score of 60 and the 4 kills come from the values saved at the start.
        Assert.Equal(("Best score: 60", "4"), (stats.best_score.text, stats.kills.text));
        Assert.False(bows.slots[2].transform.GetChild(6).gameObject.activeSelf);
    }

    [Fact]
    public void BuyingTakesThePriceMarksOwnedSavesAndEquips()
    {
        PlayerPrefs.SetInt("money_count", 500);
        Build();
        // 500 - 100 (bow 1) - 50 (helmet 1) - 30 (skill 4) leaves 320.
        bows.Buy(BuyButton(bows.slots[1]));
        helmets.Buy(BuyButton(helmets.slots[1]));
        skills.Buy(4);
        Assert.Equal("320", wallet.money_count_text.text);
        Assert.Equal(320, PlayerPrefs.GetInt("money_count"));
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 4 }, new[] { PlayerPrefs.GetInt("bow_1"), PlayerPrefs.GetInt("current_bow_id"),
            PlayerPrefs.GetInt("helmet_1"), PlayerPrefs.GetInt("current_helmet_id"), PlayerPrefs.GetInt("protective_skill_4"), PlayerPrefs.GetInt("current_protective_skill") });
        Assert.True(player.bows[1].activeSelf && !player.bows[0].activeSelf && player.helmets[1].activeSelf && !player.helmets[0].activeSelf);
        Assert.False(bows.slots[1].transform.GetChild(3).gameObject.activeSelf || skills.buy_buttons_for_skills[4].gameObject.activeSelf);
    }

    [Fact]
    public void WithTooFewCoinsNothingIsBoughtAndBowsAndHelmetsAskForMoreCoins()
    {
        PlayerPrefs.SetInt("money_count", 20);
        Build();
        bows.Buy(BuyButton(bows.slots[1]));
        // With 20 coins, bow 1 at 100 and helmet 1 at 50 start MoreCoins' moreCoinsBtn state,
        // while the 30-coin skill simply fails.
        Assert.True(bows.MoreCoins.GetCurrentAnimatorStateInfo(0).IsName("moreCoinsBtn"));
        helmets.Buy(BuyButton(helmets.slots[1]));
        Assert.True(helmets.MoreCoins.GetCurrentAnimatorStateInfo(0).IsName("moreCoinsBtn"));
        skills.Buy(0);
        Assert.Equal(20, PlayerInventory.money_count);
        Assert.Equal((0, 0, -1), (PlayerInventory.bows[1] + PlayerInventory.helmets[1], PlayerInventory.protective_skills[0], PlayerInventory.current_protective_skill));
        Assert.Equal("20", wallet.money_count_text.text);
    }

    [Fact]
    public void ArrowsFillTheTwoSlotsInTurnAndUnequippingFreesOne()
    {
        PlayerPrefs.SetInt("money_count", 100);
        PlayerPrefs.SetInt("weapon_slots_1", 6);
        Build();
        // A saved slot holding id 6 comes back as empty, so slot 1 starts at 0.
        Assert.Equal(0, PlayerInventory.weapon_slots[1]);
        // Ids 1 and 2 fill slots 1 and 2, and id 3 and the second id 1 find no free slot. Four
        // buys at 10 take 100 down to 60, and each buy gives 5, so id 1 reaches 10.
        for (int id = 1; id <= 3; id++) arrows.Buy(id);
        arrows.Buy(1);
        Assert.Equal(new[] { 0, 1, 2 }, PlayerInventory.weapon_slots);
        Assert.Equal((10, 5, 60), (PlayerInventory.weapon_counts[1], PlayerPrefs.GetInt("weapon_count_3"), PlayerInventory.money_count));
        arrows.UnEquipArrow(1);
        Assert.False(arrows.delete_buttons[1].activeSelf);
        Assert.Same(arrows.empty_slot_img, arrows.weapons_slots_icons[1].sprite);
        // With slot 1 freed, id 3 goes there while slot 2 keeps id 2.
        arrows.EquipArrow(3);
        Assert.Equal((3, 2), (PlayerPrefs.GetInt("weapon_slots_1"), PlayerPrefs.GetInt("weapon_slots_2")));
    }

    [Fact]
    public void LocksShowTheirProgressUntilTheTargetIsReached()
    {
        PlayerPrefs.SetInt("b_qar", 40);
        PlayerPrefs.SetInt("total_apples_count", 12);
        PlayerPrefs.SetInt("total_headshots_count", 10);
        Build();
        Text Progress(GameObject slot) => slot.transform.GetChild(5).GetComponent<Text>();
        // A best of 40 toward 50, and 12 apples toward 30, show as progress text.
        Assert.Equal("Best score: 40/50", Progress(bows.slots[2]).text);
        Assert.Equal("Hit 12/30", Progress(helmets.slots[2]).text);
        Assert.False(bows.slots[2].transform.GetChild(3).gameObject.activeSelf || helmets.slots[2].transform.GetChild(2).gameObject.activeSelf);
        // 10 headshots meet helmet 3's target of 10, so its child 6 is hidden.
        Assert.False(helmets.slots[3].transform.GetChild(6).gameObject.activeSelf);
    }

    [Fact]
    public void ANegativeSavedBalanceIsResetToZero()
    {
        PlayerPrefs.SetInt("money_count", -50);
        Build();
        Assert.Equal("0", wallet.money_count_text.text);
        // The negative balance is also written back as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("money_count"));
    }

    [Fact]
    public void TheStatisticsPageShowsTheTotalsAndEscapeOpensTheExitPageThenQuits()
    {
        foreach (string key in new[] { "total_headshots_count", "total_arrows_count", "total_number_of_hits", "total_deaths" })
            PlayerPrefs.SetInt(key, 8);
        Build();
        // With 8 arrows and 8 hits, accuracy is 100, shown as "100 per".
        Assert.Equal(new[] { "8", "8", "100 per", "8", "Best score: 0" },
            new[] { stats.headshots.text, stats.arrows.text, stats.accuracy.text, stats.deaths.text, stats.best_score_2.text });
        // The first Escape must open the exit page alone and play morecoinsend without quitting;
        // the second Escape quits.
        Input.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.True(exit.ExitPanel.activeSelf);
        Assert.False(exit.PlayPanel.activeSelf || exit.Shop.activeSelf || exit.StatisticPanel.activeSelf || EngineHost.quitRequested);
        Assert.True(exit.BuyCoin.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("morecoinsend"));
        Input.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.True(EngineHost.quitRequested);
    }
}
