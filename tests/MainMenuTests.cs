/*
 * Drives the main menu through Play's command helpers and checks what the scene shows and what
 * Preferences holds afterward. Each test calls Start first, which gives the console a fresh
 * capture and restarts the host. It then sets preferences, runs click, wait, load and other
 * commands through Do, and reads objects by name. Locked and ShownCar are shared readers: one
 * checks that a level button's enabled flag agrees with its lock image, and the other requires
 * exactly one car model to be active. Several tests change preferences after Start and then toggle
 * the season twice so the level buttons are read again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MainMenuTests
{
    /// <summary>
    /// Reports a level button as locked when its Button is disabled. It fails if the lock image's
    /// override sprite disagrees, so a button can't look locked yet be clickable, or the reverse.
    /// </summary>
    static bool Locked(int season, int level)
    {
        var button = Obj("Season" + season + "Level" + level);
        bool locked = !button.GetComponent<Button>().enabled;
        Assert.Equal(locked, button.transform.FindChild("lock").GetComponent<Image>().overrideSprite != null);
        return locked;
    }

    /// <summary>
    /// Single throws unless exactly one of Car1 to Car5 is active, so every call also checks that
    /// the carousel shows one car and no more.
    /// </summary>
    static string ShownCar() => Enumerable.Range(1, 5).Select(i => "Car" + i).Single(Active);

    [Fact]
    public void MenuStartResetsPreferencesAndShowsHome()
    {
        // Score is set before Start to show that starting the menu resets it, since the score
        // label reads 0 afterward.
        Prefs.Score = 900;
        Start();
        Assert.Equal("0", Get<Text>("txtScore").text);
        Assert.Equal(1, Prefs.City);
        Assert.True(Active("Season1") && !Active("Season2"));
        Assert.Equal("season1", Get<Image>("Background").sprite.name);
        Assert.True(Active("PanelHome") && !Active("PanelSeason") && !Active("PanelCar"));
        // The car shown at start may be either Car1 or Car5, so both are accepted.
        Assert.Contains(ShownCar(), new[] { "Car1", "Car5" });
        Assert.Equal("storeClose", Get<Animator>("Canvas").state);
        // Start points the console at Out, so the service calls logged there can be searched here.
        Assert.Contains("GSSdk: screen Main menu", Out.ToString());
    }

    [Fact]
    public void SeasonToggleSwitchesSeasonCityAndLocks()
    {
        Start();
        Do("click btnPlay", "click ToggleSeasonSelection");
        Assert.True(Active("Season2") && !Active("Season1"));
        Assert.Equal(2, Prefs.City);
        Assert.Equal("season2", Get<Image>("Background").sprite.name);
        Assert.True(Locked(2, 1));
        Do("click ToggleSeasonSelection");
        Assert.True(Active("Season1") && !Active("Season2"));
        Assert.Equal(1, Prefs.City);
        Assert.Equal("season1", Get<Image>("Background").sprite.name);
        // Sending CityC to the canvas sets City to 3, a value the season toggle, which flips
        // between 1 and 2, does not produce.
        Do("send Canvas CityC");
        Assert.Equal(3, Prefs.City);
    }

    [Fact]
    public void LevelLocksFollowEachSeasonsProgress()
    {
        Start();
        // UnlockCityA = 3 leaves levels 1 to 3 of season 1 open, as the check on season 1 below
        // shows.
        Prefs.UnlockCityA = 3;
        Do("click btnPlay", "click ToggleSeasonSelection");
        Assert.All(Enumerable.Range(1, 8), l => Assert.True(Locked(2, l)));
        // With CityBState 1 and UnlockCityB 2, season 2 opens levels 1 and 2. Toggling twice
        // returns to season 2 so its buttons are read again with the new values.
        Prefs.CityBState = 1;
        Prefs.UnlockCityB = 2;
        Do("click ToggleSeasonSelection", "click ToggleSeasonSelection");
        Assert.Equal(new[] { false, false, true, true, true, true, true, true }, Enumerable.Range(1, 8).Select(l => Locked(2, l)));
        Do("click ToggleSeasonSelection");
        Assert.Equal(new[] { false, false, false, true, true, true, true, true }, Enumerable.Range(1, 8).Select(l => Locked(1, l)));
        // Level 4 is locked here, so the click must not open the car panel, and Level keeps its
        // value of 1.
        Do("click Season1Level4");
        Assert.False(Active("PanelCar"));
        Assert.Equal(1, Prefs.Level);
    }

    [Fact]
    public void LevelPickShowsCarPanelWithTheCurrentCar()
    {
        Start();
        Prefs.UnlockCityA = 8;
        // The car chosen on the car panel is kept. One next-car click still leaves Car2 shown
        // after going home, picking level 5 and reaching the car panel again.
        Do("click btnCarSelection", "click btnNextCar", "click btnHome", "click btnPlay", "click ToggleSeasonSelection", "click ToggleSeasonSelection", "click Season1Level5");
        Assert.True(Active("PanelCar") && !Active("PanelSeason") && !Active("PanelHome"));
        Assert.Equal(5, Prefs.Level);
        Assert.Equal("Car2", ShownCar());
    }

    [Fact]
    public void CarCarouselStopsAtBothEndsAndShowsLockedPrices()
    {
        Start();
        // Previous at Car1 stays at Car1, and five next clicks from Car1 stop at Car5 instead of
        // wrapping.
        Do("click btnCarSelection", "click btnPreviousCar");
        Assert.Equal("Car1", ShownCar());
        Do("click btnNextCar", "click btnNextCar", "click btnNextCar", "click btnNextCar", "click btnNextCar");
        Assert.Equal("Car5", ShownCar());
        // Only the power bar matching the shown car is active.
        Assert.Equal(new[] { "Power5" }, Enumerable.Range(1, 5).Select(i => "Power" + i).Where(Active));
        Assert.Equal("20000", Get<Text>("txtCarPrice").text);
        Assert.True(Active("txtCarPrice") && Active("btnUnlockCar"));
        Do("click btnPreviousCar");
        Assert.Equal("Car4", ShownCar());
        Assert.Equal("10000", Get<Text>("txtCarPrice").text);
    }

    [Fact]
    public void UnlockCarChargesThePriceOrOpensTheStore()
    {
        Start();
        // A score of 4000 exactly covers car 2's price, leaving 0. The later 5999 falls short of
        // car 3's price, so nothing is charged and the no-money panel shows for two seconds before
        // the store opens.
        Prefs.Score = 4000;
        Do("click btnCarSelection", "click btnNextCar", "click btnUnlockCar");
        Assert.Equal(1, Prefs.UnlockCar2);
        Assert.Equal(0, Prefs.Score);
        Assert.Equal("0", Get<Text>("txtScore").text);
        Assert.False(Active("btnUnlockCar") || Active("txtCarPrice"));
        Assert.Contains("GSSdk: event Car Unlocking / Unlocked / Car 2 / 4000", Out.ToString());
        Prefs.Score = 5999;
        Do("click btnNextCar", "click btnUnlockCar");
        Assert.Equal(0, Prefs.UnlockCar3);
        Assert.Equal(5999, Prefs.Score);
        Assert.True(Active("PanelNoMoney"));
        Do("wait 2");
        Assert.False(Active("PanelNoMoney"));
        Assert.Equal("storeOpen", Get<Animator>("Canvas").state);
    }

    [Fact]
    public void RaceStartRacesTheShownUnlockedCar()
    {
        Start();
        Prefs.UnlockCar3 = 1;
        Do("click btnCarSelection", "click btnNextCar", "click btnNextCar", "click btnRaceStart");
        // PlayerCar is zero-based: Car3 is stored as 2 and spawns Model_PoliceCar3.
        Assert.Equal(2, Prefs.PlayerCar);
        Assert.Contains("Activity indicator started", Out.ToString());
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotNull(Obj("Player(Clone)").transform.FindChild("Model_PoliceCar3"));
    }

    [Fact]
    public void RaceStartFallsBackToCarOneForALockedCar()
    {
        Start();
        // Car2 is shown but not unlocked, so the race uses car index 0 and spawns the first model.
        Do("click btnCarSelection", "click btnNextCar", "click btnRaceStart");
        Assert.Equal(0, Prefs.PlayerCar);
        Assert.NotNull(Obj("Player(Clone)").transform.FindChild("Model_PoliceCar1"));
    }

    [Fact]
    public void MenuButtonsShowPanelsPlayStatesOpenLinksAndQuit()
    {
        Start();
        Do("click btnPlay");
        Assert.True(Active("PanelSeason") && !Active("PanelHome"));
        Do("click btnHome");
        Assert.True(Active("PanelHome") && !Active("PanelSeason"));
        Do("click btnPlay", "click btnBackCitySelection");
        Assert.Equal("citySelectionBtnBack", Get<Animator>("Canvas").state);
        Do("click btnBackLevelSelection");
        Assert.Equal("levelSelectionBack", Get<Animator>("Canvas").state);
        Do("click btnHome", "click btnCarSelection", "click btnBackCarSelection");
        Assert.Equal("carSelectionBtnBack", Get<Animator>("Canvas").state);
        Do("click btnHome", "click btnRateUs", "click btnMoreFun", "click btnExit");
        // The three calls are logged in click order, each on its own line.
        Assert.Contains("OpenURL market://details?id=com.police.simulator\nOpenURL market://search?q=police\nApplication.Quit", Out.ToString());
    }

    [Fact]
    public void SettingsPanelSetsControlsAndMusicAndIsKeptAcrossLoads()
    {
        Start();
        Do("click btnSettingsOpen");
        Assert.Equal("settingsOpen", Get<Animator>("PanelSettings").state);
        Do("click btnSettingsClose");
        Assert.Equal("settingsClose", Get<Animator>("PanelSettings").state);
        Do("click toggleSteering");
        Assert.Equal(2, Prefs.PlayerControl);
        Assert.False(Get<Toggle>("toggleTouchButtons").isOn);
        Do("click toggleTouchButtons");
        Assert.Equal(1, Prefs.PlayerControl);
        // The music slider writes both MusicVolume and the menu music volume, and the game scene's
        // music reads the same value after loading.
        Do("slide sliderMusic 0.3");
        Assert.Equal(0.3f, Prefs.MusicVolume);
        Assert.Equal(0.3f, Get<AudioSource>("MenuMusic").volume);
        Do("load GamePlay");
        Assert.Equal(0.3f, Get<AudioSource>("GameMusic").volume);
        Do("load MainMenu", "click toggleSteering");
        // After going back to the menu, only one settings panel exists, and it still sets
        // PlayerControl to 2.
        Assert.Single(Loop.Objects, o => o.GetComponent<PanelSettingsUI>() != null);
        Assert.Equal(2, Prefs.PlayerControl);
    }

    [Fact]
    public void AmazonBuildUnlocksEverythingAndHidesTheStore()
    {
        // With the flag Start takes set, the store buttons are hidden and ads are removed. Every
        // level of both seasons is unlocked and car prices are hidden, so racing the fifth car
        // stores 4 with no unlock step.
        Start(amazon: true);
        Assert.Equal("http://www.amazon.com/gp/mas/dl/android?p=com.police.simulator", GSSdk.Instance.RateUsURL());
        Assert.Equal("http://www.amazon.com/gp/mas/dl/android?p=com.police.simulator&showAll=1", GSSdk.Instance.MoreFunURL());
        Assert.False(Active("btnStore") || Active("btnStoreOnTopBar"));
        Assert.Contains("GSSdk: banner hidden", Out.ToString());
        Assert.Equal(1, Prefs.RemoveAds);
        Do("click btnPlay");
        Assert.All(Enumerable.Range(1, 8), l => Assert.False(Locked(1, l)));
        Do("click ToggleSeasonSelection");
        Assert.All(Enumerable.Range(1, 8), l => Assert.False(Locked(2, l)));
        Do("click Season2Level8", "click btnNextCar", "click btnNextCar", "click btnNextCar", "click btnNextCar");
        Assert.False(Active("btnUnlockCar") || Active("txtCarPrice"));
        Do("click btnRaceStart");
        Assert.Equal(4, Prefs.PlayerCar);
    }

    [Fact]
    public void Tk2dMenuSlidesItsPanels()
    {
        Start();
        Prefs.Score = 700;
        // Each slide is given a second to finish. The x positions are compared to two decimals, so
        // the panels land at -10, 0 or 10.
        Do("click _play_btn", "wait 1");
        Assert.Equal("700", Get<tk2dTextMesh>("_score").text);
        Assert.Equal(-10, At("1_MainMenu").x, 2);
        Assert.Equal(0, At("2_LevelSelection").x, 2);
        Assert.Equal(1.808074, At("_store_btn").y, 3);
        Do("click _level_next_btn", "wait 1", "click _car_next_btn", "wait 1");
        Assert.Equal(-10, At("2_LevelSelection").x, 2);
        Assert.Equal(-10, At("3_CarSelection").x, 2);
        Assert.Equal(0, At("_Upgrades").x, 2);
        Do("click _car_back_btn", "wait 1", "click _level_back_btn", "wait 1");
        Assert.Equal(10, At("3_CarSelection").x, 2);
        Assert.Equal(10, At("2_LevelSelection").x, 2);
        Assert.Equal(0, At("1_MainMenu").x, 2);
        Assert.Equal(3, At("_store_btn").y, 3);
        Do("click _reset_btn");
        Assert.Equal(0, Prefs.Score);
    }

    [Fact]
    public void MenuEffectsTurnHideBlinkTypeAndPlay()
    {
        Start();
        string car = ShownCar();
        // Holding the horizontal axis at 1 for 0.2 seconds turns the shown car to 16 degrees,
        // compared to one decimal.
        Do("axis Horizontal 1", "wait 0.2");
        Assert.Equal(16, Obj(car).transform.eulerAngles.y, 1);
        Assert.False(Active("Logo"));
        Do("wait 0.2");
        Assert.False(Active("txtTapToPlay"));
        Do("wait 0.3");
        Assert.True(Active("txtTapToPlay"));
        Do("wait 2");
        // The auto-typed text grows over time and then restarts, so a further 0.8 seconds later it
        // shows a shorter prefix.
        Assert.Equal("Chase the robbers down befor", Get<Text>("txtAutoType").text);
        Do("wait 0.8");
        Assert.Equal("Chase ", Get<Text>("txtAutoType").text);
        var music = Get<AudioSource>("MenuMusic");
        Assert.True(music.isPlaying);
        Assert.Contains(music.clip.name, new[] { "menu1", "menu2", "menu3" });
    }
}
