/*
 * Menu-scene tests build each scene's objects directly, step one frame so their Start methods run,
 * then call the same handlers the buttons call. They check PlayerPrefs, label texts, active flags
 * and AudioSource play counts. PlayerPrefs and statics such as
 * CharacterSelectionNew.currentChracterIndicator carry choices from one scene into the next, which
 * is how LoadRace checks that the race shows the character and outfit picked in the menu. Prices
 * and first-run stocks are all distinct, so a label showing another item's value fails its check.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using static LobbyScene;

/// <summary>The menu scenes (shop, diamond store, character and outfit choice, waiting panels),
/// leaving the race, and the ragdoll.</summary>
public class MenuTests : TestBase
{
    /// <summary>
    /// Length of one 60 Hz frame, passed to Engine.Step when a test needs exactly one update.
    /// </summary>
    const float Frame = 1f / 60f;
    /// <summary>
    /// Filled by the JungleScene factory when LoadRace loads the level; stays null in tests that
    /// never call LoadRace.
    /// </summary>
    RaceScene race;

    /// <summary>The race is loaded as the game loads it; Run(5) passes its 4.3 s countdown.</summary>
    void LoadRace()
    {
        // The factory must be registered before LoadLevel, since the load builds the scene through
        // it and stores the result in race.
        Engine.RegisterScene("JungleScene", () => race = RaceScene.Build());
        Application.LoadLevel("JungleScene");
        Run(5);
    }

    /// <summary>
    /// Builds a SoundManager object with a SuccessSound clip. The shop and store tests read
    /// playCount on the returned AudioSource to count success sounds, one per completed purchase.
    /// </summary>
    static AudioSource SoundManagerObject()
    {
        var go = new GameObject("SoundManager", typeof(AudioSource), typeof(SoundManager));
        go.GetComponent<SoundManager>().SuccessSound = new AudioClip();
        return go.GetComponent<AudioSource>();
    }

    /// <summary>
    /// Builds the shop under a canvas with prices 10 to 60 and a 500-diamond first-run prize, one
    /// price label and one stock label per item, and an info box. Returns the shop together with
    /// the SoundManager's AudioSource.
    /// </summary>
    static (ItemShop shop, AudioSource sound) BuildShop()
    {
        var sound = SoundManagerObject();
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        var shop = new GameObject("ItemShop", typeof(RectTransform), typeof(ItemShop)).GetComponent<ItemShop>();
        shop.transform.SetParent(canvas.transform);
        (shop.shieldPrice, shop.potionPrice, shop.timePrice, shop.doubleJumpPrice, shop.boosterPrice, shop.radiusPrice, shop.firstRunPrize) = (10, 20, 30, 40, 50, 60, 500);
        (shop.shiledText, shop.potionText, shop.timeText, shop.doubleJumpText, shop.boosterText, shop.radiusText) =
            (Label("ShieldPrice", canvas), Label("PotionPrice", canvas), Label("TimePrice", canvas), Label("DoubleJumpPrice", canvas), Label("BoosterPrice", canvas), Label("RadiusPrice", canvas));
        (shop.shields, shop.potions, shop.times, shop.doublejumps, shop.boosters, shop.radiuses) =
            (Label("Shields", canvas), Label("Potions", canvas), Label("Times", canvas), Label("DoubleJumps", canvas), Label("Boosters", canvas), Label("Radiuses", canvas));
        shop.infobox = new GameObject("InfoBox", typeof(RectTransform));
        shop.infobox.transform.SetParent(canvas.transform);
        shop.infoText = Label("InfoText", shop.infobox);
        // The info box starts hidden so each info click can be seen turning it on.
        shop.infobox.SetActive(false);
        return (shop, sound);
    }

    [Fact]
    public void J21_ItemShop_FirstRunPrizePricesBuysAndInfo()
    {
        // Starts from 40 diamonds; the shop's first frame adds the 500 prize, which is why 540 is
        // expected below.
        PlayerPrefs.SetInt("TotalDiamonds", 40);
        var (shop, sound) = BuildShop();
        Engine.Step(Frame);

        Assert.Equal(540, PlayerPrefs.GetInt("TotalDiamonds"));
        // Each entry ties a buy handler to its PlayerPrefs key, its two labels, its price and the
        // stock the first run grants (3, 2, 4, 7, 9 and 5).
        var buys = new (Action click, string key, Text price, Text stock, int cost, int firstRun)[]
        {
            (shop.onClickAddShield, "TotalShields", shop.shiledText, shop.shields, 10, 3),
            (shop.onClickAddPotion, "TotalPotions", shop.potionText, shop.potions, 20, 2),
            (shop.onClickAddTime, "TotalTimes", shop.timeText, shop.times, 30, 4),
            (shop.onClickAddDoubleJump, "TotalDoubleJump", shop.doubleJumpText, shop.doublejumps, 40, 7),
            (shop.onClickAddBooster, "TotalBoosters", shop.boosterText, shop.boosters, 50, 9),
            (shop.onClickAddRadius, "TotalRadius", shop.radiusText, shop.radiuses, 60, 5),
        };
        // Running expected balance: 540, then 530, 510, 480, 440, 390 and finally 330 after all
        // six buys; plays counts the expected success sounds.
        int diamonds = 540, plays = 0;
        foreach (var b in buys)
        {
            Assert.Equal(b.cost.ToString(), b.price.text);
            Assert.Equal(b.firstRun.ToString(), b.stock.text);
            // One buy must take the price, add one to the stored stock, refresh the stock label
            // and play the success sound once, all before any further frame.
            b.click();
            diamonds -= b.cost;
            Assert.Equal(b.firstRun + 1, PlayerPrefs.GetInt(b.key));
            Assert.Equal((b.firstRun + 1).ToString(), b.stock.text);
            Assert.Equal(diamonds, PlayerPrefs.GetInt("TotalDiamonds"));
            Assert.Equal(++plays, sound.playCount);
        }

        // Each info handler opens the box with its text from InfoTexts; closing it between clicks
        // makes every check start from a hidden box.
        var infos = new (Action click, string text)[]
        {
            (shop.onClickShieldInfo, InfoTexts.shieldinfo), (shop.onClickPotionInfo, InfoTexts.potioninfo),
            (shop.onClickTimeInfo, InfoTexts.timeinfo), (shop.onClickDoubleJumpInfo, InfoTexts.doublejumpinfo),
            (shop.onClickBoosterInfo, InfoTexts.boosterinfo), (shop.onClickRadiusInfo, InfoTexts.radiiusinfo),
        };
        foreach (var (click, text) in infos)
        {
            click();
            Assert.True(shop.infobox.activeSelf);
            Assert.Equal(text, shop.infoText.text);
            shop.onClickInfoClose();
            Assert.False(shop.infobox.activeSelf);
        }
    }

    [Fact]
    public void J21_ItemShop_PrizeOnlyOnFirstRunAndNoBuyWithoutMoreDiamondsThanPrice()
    {
        // Declared outside the factory so each load of MainMenu overwrites them with the newest
        // shop and sound source.
        ItemShop shop = null;
        AudioSource sound = null;
        Engine.RegisterScene("MainMenu", () => (shop, sound) = BuildShop());
        Application.LoadLevel("MainMenu");
        Engine.Step(Frame);
        // Loading MainMenu a second time runs the shop's first frame again; 500 rather than 1000
        // afterwards shows the prize is paid only on the first run.
        Application.LoadLevel("MainMenu");
        Engine.Step(Frame);
        Assert.Equal(500, PlayerPrefs.GetInt("TotalDiamonds"));
        Assert.Equal("3", shop.shields.text);

        // A balance equal to the shield price: the test expects no purchase, so the stock stays 3,
        // diamonds stay 10 and no sound plays.
        PlayerPrefs.SetInt("TotalDiamonds", 10);
        shop.onClickAddShield();
        Assert.Equal(3, PlayerPrefs.GetInt("TotalShields"));
        Assert.Equal(10, PlayerPrefs.GetInt("TotalDiamonds"));
        Assert.Equal("3", shop.shields.text);
        Assert.Equal(0, sound.playCount);
    }

    [Fact]
    public void J22_IAPStore_PackageTwoAddsDiamondsWithPopupAndSound()
    {
        var sound = SoundManagerObject();
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        var store = new GameObject("IAPStore", typeof(RectTransform), typeof(IAPStore)).GetComponent<IAPStore>();
        store.transform.SetParent(canvas.transform);
        (store.totalDiamonds, store.package1text, store.package2text, store.package3text) =
            (Label("TotalDiamonds", canvas), Label("Package1Text", canvas), Label("Package2Text", canvas), Label("Package3Text", canvas));
        (store.Package1Diamonds, store.Package2Diamonds, store.Package3Diamonds) = (100, 550, 1200);
        PlayerPrefs.SetInt("TotalDiamonds", 30);
        // Cleared so the popup checked below can only come from the package-2 purchase.
        MobileNativeMessage.last = null;
        Engine.Step(Frame);
        Assert.Equal(new[] { "100 Diamonds", "550 Diamonds", "1200 Diamonds" }, new[] { store.package1text.text, store.package2text.text, store.package3text.text });
        Assert.Equal("30", store.totalDiamonds.text);

        // Package 2 adds 550 to the 30 held, giving 580, and reports it through
        // MobileNativeMessage with a title and a message.
        store.onClickPackage2();
        Assert.Equal(580, PlayerPrefs.GetInt("TotalDiamonds"));
        Assert.Equal("Purchase successful", MobileNativeMessage.last.title);
        Assert.Equal("550 diamonds were added", MobileNativeMessage.last.message);
        Assert.Equal(1, sound.playCount);
        // The total label is checked only after another frame, when it reads the new 580.
        Engine.Step(Frame);
        Assert.Equal("580", store.totalDiamonds.text);
    }

    /// <summary>CharacterSelectionScene: the controller and the seven models, each with three outfits.</summary>
    static CharacterSelectionNew BuildCharacterScene()
    {
        // Models follow RaceScene.CharacterNames order, so the 1-based indicator n shows
        // Characters[n - 1]; each model has three child bodies named Body1 to Body3.
        var controller = new GameObject("CharacterSelectionController", typeof(AudioSource), typeof(CharacterSelectionNew));
        var select = controller.GetComponent<CharacterSelectionNew>();
        select.Characters = RaceScene.CharacterNames.Select(name =>
        {
            var model = new GameObject(name, typeof(Animator), typeof(ModifyNinjaBody));
            var outfit = model.GetComponent<ModifyNinjaBody>();
            outfit.BodyIndicator = 1;
            outfit.Bodies = Enumerable.Range(1, 3).Select(i => new GameObject("Body" + i)).ToArray();
            foreach (var body in outfit.Bodies) body.transform.SetParent(model.transform);
            return model;
        }).ToArray();
        return select;
    }

    /// <summary>
    /// Checks the static 1-based indicator and that only the model in that position is active;
    /// indicator 2 expects false, true, then five false.
    /// </summary>
    static void AssertShown(CharacterSelectionNew select, int indicator)
    {
        Assert.Equal(indicator, CharacterSelectionNew.currentChracterIndicator);
        Assert.Equal(Enumerable.Range(1, 7).Select(i => i == indicator), select.Characters.Select(c => c.activeSelf));
    }

    /// <summary>
    /// Same check for outfits: the body number shown (1 to 3) must be the only active body.
    /// </summary>
    static void AssertOutfit(ModifyNinjaBody outfit, int shown) =>
        Assert.Equal(Enumerable.Range(1, 3).Select(i => i == shown), outfit.Bodies.Select(b => b.activeSelf));

    [Fact]
    public void J23_CharacterSelection_StepsWrapSaveAndTheRaceEnablesTheChoice()
    {
        var select = BuildCharacterScene();
        Engine.Step(Frame);
        // With no saved choice set by the test, the first frame shows character 1.
        AssertShown(select, 1);
        // Going back from 1 wraps to 7 and saves the name at index 6.
        select.PreviousCharacterClick();
        AssertShown(select, 7);
        Assert.Equal("FantasyGirl", PlayerPrefs.GetString("SelectedCharacter"));
        for (int n = 1; n <= 10; n++)
        {
            select.NextCharacterClick();
            // Expected position after n clicks from 7: n = 1 gives 1, n = 7 gives 7, n = 8 wraps
            // to 1 and n = 10 gives 3, which is Clown at index 2.
            int want = (n - 1) % 7 + 1;
            AssertShown(select, want);
            Assert.Equal(RaceScene.CharacterNames[want - 1], PlayerPrefs.GetString("SelectedCharacter"));
        }
        Assert.Equal("Clown", PlayerPrefs.GetString("SelectedCharacter"));
        Assert.Equal(3, CharacterSelectionNew.currentChracterIndicator);

        Engine.Step(Frame);
        // Clown's outfit moves from body 1 to body 2, saved under the character name plus
        // "CurrentBody".
        select.Characters[2].GetComponent<ModifyNinjaBody>().NextBodyClick();
        Assert.Equal(2, PlayerPrefs.GetInt("ClownCurrentBody"));

        LoadRace();
        // The race shows only its third character, the one saved as SelectedCharacter.
        Assert.Equal(Enumerable.Range(0, 7).Select(i => i == 2), race.Characters.Select(c => c.activeSelf));
    }

    [Fact]
    public void J24_ModifyNinjaBody_SavedOutfitWrapsBothWaysAndTheRaceShowsIt()
    {
        // Saved choice Cowboy with body 3; Cowboy is the second name, so the first frame must show
        // indicator 2 and body 3.
        PlayerPrefs.SetString("SelectedCharacter", "Cowboy");
        PlayerPrefs.SetInt("CowboyCurrentBody", 3);
        var select = BuildCharacterScene();
        var click = select.GetComponent<AudioSource>();
        Engine.Step(Frame);
        AssertShown(select, 2);
        var outfit = select.Characters[1].GetComponent<ModifyNinjaBody>();
        AssertOutfit(outfit, 3);

        // Next from 3 wraps to 1 and is saved at once; the bodies switch only after the following
        // frame.
        outfit.NextBodyClick();
        Assert.Equal(1, PlayerPrefs.GetInt("CowboyCurrentBody"));
        Engine.Step(Frame);
        AssertOutfit(outfit, 1);
        // Previous from 1 wraps to 3, then 3 goes to 2; with the next click above, three clicks
        // give three plays on the controller's AudioSource.
        outfit.PreviousBodyClick();
        Assert.Equal(3, PlayerPrefs.GetInt("CowboyCurrentBody"));
        outfit.PreviousBodyClick();
        Assert.Equal(2, PlayerPrefs.GetInt("CowboyCurrentBody"));
        Assert.Equal(3, click.playCount);
        Engine.Step(Frame);
        AssertOutfit(outfit, 2);

        LoadRace();
        // In the race the enabler under Cowboy's model shows body 2 and gives the animator
        // avatars[1], the zero-based entry for body 2.
        var enabler = race.Characters[1].GetComponentInChildren<SelectedBodyEnabler>();
        Assert.Equal(new[] { false, true, false }, enabler.Bodies.Select(b => b.activeSelf));
        Assert.Same(enabler.avatars[1], enabler.anim.avatar);
    }

    [Fact]
    public void J25_LoadingAndWaitingPanels_CountDownEachSecondAndSpin()
    {
        // A 30 s loading panel and a 60 s waiting panel with a LoadingImage child, run side by
        // side.
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        var loading = new GameObject("LoadingPanel", typeof(RectTransform), typeof(LoadingPanel)).GetComponent<LoadingPanel>();
        loading.transform.SetParent(canvas.transform);
        (loading.LoadingTime, loading.Timer) = (30, Label("Timer", loading.gameObject));
        var waiting = new GameObject("WaitingPanel", typeof(RectTransform), typeof(WaitingPanelScript)).GetComponent<WaitingPanelScript>();
        waiting.transform.SetParent(canvas.transform);
        (waiting.LoadingTime, waiting.Timer) = (60, Label("Timer", waiting.gameObject));
        waiting.LoadingText = new GameObject("LoadingImage", typeof(RectTransform));
        waiting.LoadingText.transform.SetParent(waiting.transform);

        // 150 frames: Start at the first, whole seconds 1 and 2 pass by the last; -600 degrees.
        Run(2.5f);
        // Two whole seconds have passed, so 30 - 2 = 28 and 60 - 2 = 58.
        Assert.Equal("28", loading.Timer.text);
        Assert.Equal("58", waiting.Timer.text);
        // The -600 degrees of rotation read back as an Euler angle in 0 to 360: -600 + 720 = 120.
        Assert.Equal(120f, waiting.LoadingText.transform.eulerAngles.z, 2);
    }

    [Fact]
    public void J18_RagdollToggle_RSwitchesBetweenAnimatedAndPushedRagdoll()
    {
        // A fixed seed, so any UnityEngine.Random draw in the push repeats from run to run.
        UnityEngine.Random.InitState(3);
        var zombie = new GameObject("Zombie", typeof(Animator), typeof(NavMeshAgent), typeof(Agent), typeof(RagdollToggle));
        var bones = new[] { "Hips", "Spine", "Head" }.Select(n => new GameObject(n, typeof(Rigidbody), typeof(BoxCollider)).GetComponent<Rigidbody>()).ToArray();
        // Chains Hips under the zombie, Spine under Hips and Head under Spine, so the bones sit at
        // three depths below the root.
        for (int i = 0; i < bones.Length; i++) bones[i].transform.SetParent(i == 0 ? zombie.transform : bones[i - 1].transform);
        Behaviour[] drivers = { zombie.GetComponent<Animator>(), zombie.GetComponent<NavMeshAgent>(), zombie.GetComponent<Agent>() };

        // After the first frame the ragdoll is off: the bones are kinematic and not colliding, and
        // the animator, the NavMeshAgent and the Agent are enabled.
        Engine.Step(Frame);
        Assert.All(bones, b => Assert.True(b.isKinematic && !b.detectCollisions));
        Assert.All(drivers, d => Assert.True(d.enabled));

        // R turns the ragdoll on; within 0.1 s each bone is simulated, colliding and moving
        // upward, and the three drivers are off.
        Engine.Press(KeyCode.R);
        Run(0.1f);
        Assert.All(bones, b => Assert.True(!b.isKinematic && b.detectCollisions && b.velocity.y > 0));
        Assert.All(drivers, d => Assert.False(d.enabled));

        // A second R restores the animated state within one frame.
        Engine.Press(KeyCode.R);
        Engine.Step(Frame);
        Assert.All(bones, b => Assert.True(b.isKinematic && !b.detectCollisions));
        Assert.All(drivers, d => Assert.True(d.enabled));
    }

    [Fact]
    public void J11_GameController_MainMenuButtonAndEscapeLeaveTheRace()
    {
        LoadRace();
        // The race is finished first, then the main-menu button is pressed: the time scale is back
        // to 1, one interstitial ad is requested and MainMenu loads.
        race.GameController.TriggerRaceFinished();
        race.GameController.OnClickMainMenu();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, race.Admob.interstitialRequests);
        Assert.Equal("MainMenu", Application.loadedLevelName);

        LoadRace();
        race.GameController.TriggerRaceFinished();
        // Escape after a finished race leads to CharacterSelectionScene instead of MainMenu, also
        // with time scale 1.
        Engine.Press(KeyCode.Escape);
        Engine.Step(Frame);
        Assert.Equal("CharacterSelectionScene", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
    }
}
