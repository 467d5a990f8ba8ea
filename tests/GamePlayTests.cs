/*
 * Plays whole rounds of the police chase game and checks what its scripts leave behind: the level
 * and story shown, car tuning, pedals per gear, vehicle reset, health, fuel, score and unlocking,
 * the end-of-round dialogs and the chase aids. Every test starts from Play's Start or Round, and
 * Prefs values set before acting decide which progress rules apply. Engine, Pedals and Catch wrap
 * the player's engine, its three inputs and two seconds of contact with the thief.
 */
using System.Linq;
using RacingGameKit.Racers;
using RacingGameKit.RGKCar;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class GamePlayTests
{
    static RGKCar_Engine Engine => Get<RGKCar_Engine>("Player(Clone)");
    /// <summary>
    /// Throttle, brake and steer in that order; throttle plus left reads (1, 0, -1), so negative
    /// steer is left.
    /// </summary>
    static (float, float, float) Pedals => (Engine.throttle, Engine.brake, Engine.steer);
    /// <summary>
    /// Two seconds of contact from a fresh round is enough to win it; one second alone takes health
    /// from 100 to 49.
    /// </summary>
    static void Catch() => Do("trigger Player(Clone) Chase_Car_AI(Clone)", "wait 2");

    [Fact]
    public void RoundStartShowsTheLevelAndStorySpawnsAndTunesTheCars()
    {
        Start();
        Prefs.UnlockCityA = 3;
        Do("click btnPlay", "click ToggleSeasonSelection", "click ToggleSeasonSelection", "click Season1Level3", "click btnRaceStart", "wait 1");
        // Only the chosen level of the city's eight is active, and its label is zero-padded to two
        // digits.
        Assert.Equal(new[] { "Level3" }, Enumerable.Range(1, 8).Select(l => "Level" + l).Where(Active));
        Assert.Equal(8, Get<GameManager>("GameManager").levelsCountInCity);
        Assert.Equal("Level 03", Get<Text>("txtLevel").text);
        Assert.Equal("You as a police officer have to bring these criminals to justice.", Get<Text>("txtStory").text);
        Assert.True(Active("TouchControls") && !Active("SteeringControls"));
        // The open story panel holds the time scale at 0; closing it restores 1.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(100, Get<Slider>("sliderFuel").value);
        Do("click btnCloseStory", "wait 0.2");
        Assert.False(Active("PanelStory") || Active("PanelCityBUnlocked"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(100, Get<Slider>("sliderHealth").value);
        // The analytics screen name joins the city and level labels without a separator.
        Assert.Contains("GSSdk: screen Play City 01Level 03", Out.ToString());
        Assert.All(new[] { "throttle", "left", "right", "reverse" }, b => Assert.Equal(Obj("Player(Clone)"), Get<tk2dButton>(b).targetObject));
        var player = Get<RGKCar_Setup>("Player(Clone)");
        Assert.Equal((2000f, 3000f, 6000f, 19f), (player.WheelData.FrontBrakeTorque, player.WheelData.RearBrakeTorque, player.WheelData.HandBrakeTorque, player.WheelData.WheelInteria));
        Assert.Equal((20f, 1.6f, 1.1f), (player.WheelData.MaxSteeringAngle, player.WheelData.FrontWheelGrip, player.WheelData.RearWheelGrip));
        Assert.Equal((295f, 2655f, 150f), (player.EngineData.EngineMaxTorque, player.EngineData.EngineTorqueRPM, player.EngineData.EngineMaxPowerKw));
        // The thief is tuned stronger: front brakes 2200 against 2000, steering 22 against 20,
        // torque 314 against 295, power 170 against 150.
        var thief = Get<RGKCar_Setup>("Chase_Car_AI(Clone)");
        Assert.Equal((2200f, 22f, 314f, 170f), (thief.WheelData.FrontBrakeTorque, thief.WheelData.MaxSteeringAngle, thief.EngineData.EngineMaxTorque, thief.EngineData.EngineMaxPowerKw));
    }

    [Fact]
    public void TouchButtonsWheelAndTiltDriveTheCarAndResetPutsItBackOnTheRoute()
    {
        Round();
        Do("press throttle", "press left");
        Assert.Equal((1f, 0f, -1f), Pedals);
        Do("release left", "press right", "release throttle", "press reverse");
        Assert.Equal((0f, 1f, 1f), Pedals);
        Do("release reverse", "release right");
        Assert.Equal((0f, 0f, 0f), Pedals);
        // Control mode 3 steers by tilt: a tilt of 100 on x settles steer at 0.85 to 0.9, short of
        // full lock.
        Prefs.PlayerControl = 3;
        Do("tilt 100 0 0", "wait 1");
        Assert.InRange(Engine.steer, 0.85f, 0.9f);
        Do("move Player(Clone) 5 0 28", "button ResetVehicle");
        Near(0.1f, 0.1f, 28, At("Player(Clone)"));
        // Skip(1) drops the root, which GetComponentsInChildren lists first; its children sit on
        // layer 8 just after reset and all are back on layer 0 within 7 seconds.
        Assert.All(Obj("Player(Clone)").GetComponentsInChildren<Transform>().Skip(1), t => Assert.Equal(8, t.gameObject.layer));
        Do("wait 7");
        Assert.All(Obj("Player(Clone)").GetComponentsInChildren<Transform>(), t => Assert.Equal(0, t.gameObject.layer));
    }

    [Fact]
    public void SteeringWheelChosenInSettingsSteersTheCar()
    {
        Start();
        Do("click toggleSteering", "click btnPlay", "click Season1Level1", "click btnRaceStart", "click btnCloseStory", "wait 0.2");
        Assert.True(Active("SteeringControls") && !Active("TouchControls"));
        Do("steer 0.5");
        Assert.Equal(0.5f, Engine.steer);
        Do("steer -3");
        Assert.Equal(-1f, Engine.steer);
    }

    [Fact]
    public void PedalsFollowTheGear()
    {
        Round();
        // Gear 0 swaps the pedals: throttle brakes and reverse accelerates.
        Engine.CurrentGear = 0;
        Do("press throttle");
        Assert.Equal((0f, 1f, 0f), Pedals);
        Do("release throttle", "press reverse");
        Assert.Equal((1f, 0f, 0f), Pedals);
        Get<tk2dButton>("reverse").Release();
        Do("press throttle");
        Assert.Equal((0f, 1f, 0f), Pedals);
        Do("release throttle");
        // In gear 2, reverse brakes and a held brake brakes, but throttle pressed during a held
        // brake wins, with the automatic gearbox on or off.
        Engine.CurrentGear = 2;
        Do("press throttle");
        Get<tk2dButton>("throttle").Release();
        Do("press reverse");
        Assert.Equal((0f, 1f, 0f), Pedals);
        Do("release reverse", "press throttle");
        Get<tk2dButton>("throttle").Release();
        Do("send Player(Clone) BrakeDown");
        Assert.Equal((0f, 1f, 0f), Pedals);
        Do("press throttle");
        Assert.Equal((1f, 0f, 0f), Pedals);
        Do("release throttle", "send Player(Clone) BrakeUp");
        Get<RGKCar_Setup>("Player(Clone)").EngineData.Automatic = false;
        Do("press throttle");
        Assert.Equal((1f, 0f, 0f), Pedals);
    }

    [Fact]
    public void ResetBehindTheRoutesFirstPointGoesToIt()
    {
        Round();
        // From behind the first route point, at z -5, reset goes to that point at z 0.
        Do("move Player(Clone) 3 0 -5", "button ResetVehicle");
        Near(0.1f, 0.1f, 0, At("Player(Clone)"));
    }

    [Fact]
    public void TouchingTheThiefWearsItDownAndWinsTheRound()
    {
        Round();
        Do("trigger Player(Clone) Chase_Car_AI(Clone)", "wait 1");
        // Health falls from 100 to 49 in one second of contact, then holds once contact ends.
        Assert.Equal(49, Get<Slider>("sliderHealth").value);
        Do("untrigger Player(Clone) Chase_Car_AI(Clone)", "wait 0.2");
        Assert.Equal(49, Get<Slider>("sliderHealth").value);
        Catch();
        Assert.Equal(2, Get<Slider>("sliderHealth").value);
        // Once the round is won, the thief brakes with its AI and setup off, the chase camera
        // follows it, 500 points are scored, and city A progress and the level both move to 2.
        Assert.Equal((0f, 1f), (Get<RGKCar_Engine>("Chase_Car_AI(Clone)").throttle, Get<RGKCar_Engine>("Chase_Car_AI(Clone)").brake));
        Assert.False(Get<RGKCar_Setup>("Chase_Car_AI(Clone)").enabled || Get<RGK_Racer_Pro_AI>("Chase_Car_AI(Clone)").enabled);
        Assert.True(Get<Camera>("_camera_chase_car").enabled && !Get<Camera>("_GameCamera").enabled);
        Assert.Equal(Obj("Chase_Car_AI(Clone)").transform, Get<SmoothFollow>("_camera_chase_car").target);
        Assert.True(Get<ParticleSystem>("Fire").isPlaying);
        Assert.Equal((500, "500"), (Prefs.Score, Get<tk2dTextMesh>("_score").text));
        Assert.Equal((2, 2), (Prefs.UnlockCityA, Prefs.Level));
        Do("wait 1");
        // The win dialog slides along x, from -15 after one second to 0 three seconds later.
        Assert.Equal(-15, At("_dial_win").x, 2);
        Do("wait 3");
        Assert.Equal(0, At("_dial_win").x, 2);
        Assert.Equal(0, Time.timeScale);
    }

    /// <summary>
    /// Progress rises only when the won level is the highest reached and not the city's last: level
    /// 1 with 3 reached keeps 3 and moves to level 2; level 8 of 8 keeps both at 8; city B level 3
    /// with 3 reached raises progress to 4.
    /// </summary>
    [Theory]
    [InlineData(1, 1, 3, 3, 2)]
    [InlineData(1, 8, 8, 8, 8)]
    [InlineData(2, 3, 3, 4, 4)]
    public void WinRaisesProgressOnlyOnTheHighestLevelReachedBeforeTheCitysLast(int city, int level, int reached, int reachedAfter, int levelAfter)
    {
        Round(level);
        Prefs.City = city;
        if (city == 1) Prefs.UnlockCityA = reached; else Prefs.UnlockCityB = reached;
        Catch();
        Assert.Equal(reachedAfter, city == 1 ? Prefs.UnlockCityA : Prefs.UnlockCityB);
        Assert.Equal(levelAfter, Prefs.Level);
        Assert.Equal(0, Prefs.CityBState);
    }

    [Fact]
    public void WinningCityAsSixthLevelUnlocksCityB()
    {
        Round(6);
        // Winning level 6 at progress 6 raises progress to 7 and also unlocks city B, state 1.
        Prefs.UnlockCityA = 6;
        Catch();
        Assert.Equal((7, 1), (Prefs.UnlockCityA, Prefs.CityBState));
        Assert.True(Active("PanelCityBUnlocked"));
        Do("click btnOK");
        Assert.False(Active("PanelCityBUnlocked"));
    }

    [Fact]
    public void FuelRunsOutIntoTheGameOverDialog()
    {
        Round();
        // Half the fuel is gone after 50 seconds; 49 seconds later the game-over dialog is at x 0
        // and time is stopped.
        Do("wait 50");
        Assert.Equal(50, Get<Slider>("sliderFuel").value);
        Do("wait 49");
        Assert.Equal(0, At("_dial_gameOver").x, 2);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void DialogsPauseContinueRetryAndGoToTheMenu()
    {
        Round();
        // Escape stops time and audio and brings the pause dialog to x 0; Continue reverses all
        // three.
        Do("key Escape", "wait 1.1");
        Assert.Equal(0, At("_dial_paused").x, 2);
        Assert.True(Time.timeScale == 0 && AudioListener.pause);
        Do("click btnContinue", "wait 1.1");
        Assert.True(Time.timeScale == 1 && !AudioListener.pause);
        Assert.Equal(-15, At("_dial_paused").x, 2);
        Catch();
        Do("wait 4", "click btnRetry");
        Assert.Equal(1, Prefs.Level);
        Assert.Equal("Level 01", Get<Text>("txtLevel").text);
        Do("click btnCloseStory", "click btnMainMenu");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NextLevelAfterCityOnesLastLevelGoesToCityTwo()
    {
        Round(8);
        Catch();
        Do("wait 4", "click btnNextLevel");
        Assert.Equal((2, 1), (Prefs.City, Prefs.Level));
        Assert.Equal("Level 01", Get<Text>("txtLevel").text);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void ThiefAidsRespawnPointAndSound()
    {
        Round();
        var red = Get<Light>("_redLight");
        var blue = Get<Light>("_blueLight");
        float wasRed = red.intensity;
        Do("wait 0.2");
        // The lights swap: after 0.2 seconds red is 8 minus its old value and blue takes the old
        // red, so red 8 with blue 0 becomes red 0 with blue 8.
        Assert.Equal((8 - wasRed, wasRed), (red.intensity, blue.intensity));
        Do("wait 1");
        // The player's sound starts once the thief is moved 40 units ahead along z.
        Assert.False(Get<AudioSource>("Player(Clone)").isPlaying);
        Do("move Chase_Car_AI(Clone) 0 0 40");
        Assert.True(Get<AudioSource>("Player(Clone)").isPlaying);
        Do("move Chase_Car_AI(Clone) 40 0 0");
        Assert.Equal(90, Obj("_Arrow").transform.eulerAngles.y, 1);
        // A thief that has fallen to y -10 and hits the respawn trigger returns near (0, 0, 60).
        Do("wait 2", "move Chase_Car_AI(Clone) 3 -10 61", "trigger _RespawnTrigger Chase_Car_AI(Clone)");
        Near(0, 0, 60, At("Chase_Car_AI(Clone)"));
    }
}
