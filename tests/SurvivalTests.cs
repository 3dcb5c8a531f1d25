/*
 * Checks player survival systems in a running game scene: stats over time, damage and death,
 * experience, the day-night cycle, sleep, underwater oxygen, water collection, radiation zones,
 * rain and ad timing. Game starts the scene and dismisses the intro the same way the other test
 * classes do. Play returns console output together with Island.Run's output, so logged lines such
 * as "Ad shown now" can be counted. Pass advances the game in 0.5 s frames through PlayerLoop to
 * cover long spans of time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SurvivalTests
{
    const string Gc = "call GameController GameController ", Pd = "call GameController PlayerData ";

    static GameController G => GameController.Instance;

    static PlayerData Data => G.playerData;

    static GameObject Find(string path) => IslandHost.Find(path);

    static string Text(string name) => Find("Canvas/Game/Playing/" + name).GetComponent<Text>().text;

    /// <summary>
    /// Matches whole trimmed lines, so "Ad shown" and "Ad shown now" are counted separately.
    /// </summary>
    static int Count(string log, string line) => log.Split('\n').Count(l => l.Trim() == line);

    /// <summary>
    /// The console is restored in finally even if run throws; otherwise later output would go into
    /// a discarded writer.
    /// </summary>
    static string Log(Action run)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { run(); return log.ToString(); }
        finally { Console.SetOut(console); }
    }

    static string Play(params string[] commands)
    {
        string output = "";
        // Log is the left operand and is evaluated first, so output has already been assigned by
        // the time it is appended.
        return Log(() => output = Island.Run(commands)) + output;
    }

    static string Pass(int seconds)
    {
        // Sets fixedDeltaTime to match the 0.5 s frames and restores it to 0.02 afterwards;
        // Pass(175) runs 350 frames.
        Time.fixedDeltaTime = 0.5f;
        try { return Log(() => { for (int i = 0; i < seconds * 2; i++) PlayerLoop.RunFrame(0.5f); }); }
        finally { Time.fixedDeltaTime = 0.02f; }
    }

    static void Game(bool freshPrefs = true)
    {
        Island.Start("game", freshPrefs);
        Play("wait 0.5", Gc + "SwitchIntro false", Gc + "OpenTutor",
            "call Canvas/Tutor GameObject SetActive false", Gc + "SetPause false");
    }

    [Fact]
    public void StatsChangeOverTimeAndHurtBelowZero()
    {
        Game();
        // Energy -50, fullness -99.5 and warmth -99 log the hunger and cold lines. After 5 s,
        // energy is back near 60 and health has dropped to 90–97.
        Play(Pd + "ChangeEnergy -50", Pd + "ChangeFulness -99.5", Pd + "ChangeWarm -99", "wait 0.1");
        Assert.Contains("I am hungry", Text("Journal/Text"));
        Assert.Contains("I am ...", Text("Journal/Text"));
        Play("wait 5");
        Assert.InRange(Data.energyCurrent, 59, 61);
        Assert.InRange(Data.waterCurrent, 98, 99.5f);
        Assert.InRange(Data.healthCurrent, 90, 97);
        Assert.Equal(((int)Data.healthCurrent).ToString(), Text("Health/Value"));
        Assert.Equal("100", Text("Warm/Value"));
        // With the water bar removed, a frame must still run without logging an exception.
        Data.barWater = null;
        Assert.DoesNotContain("Exception", Play("wait 0.1"));
    }

    [Fact]
    public void ChangeHealthHonoursResistanceAndAnimates()
    {
        Game();
        // Wearing the jacket, a hit of 10 costs 9 health, leaving 91. Healing is capped at
        // healthMax and triggers the green animation.
        Play(Gc + "LootTheItem YBody 1", Gc + "Wear YBody", "call FPSController PlayerController GetHit 10");
        Assert.Equal(91, Data.healthCurrent, 3);
        Assert.True(Data.redEffectAnimator.parameters.ContainsKey("AnimateRed"));
        Play(Pd + "ChangeHealth 100");
        Assert.Equal(Data.healthMax, Data.healthCurrent);
        Assert.True(Data.redEffectAnimator.parameters.ContainsKey("AnimateGreen"));
    }

    [Fact]
    public void DeathStopsTimeAndANewLifeRevives()
    {
        Game();
        // Damage after death must not log a second "YOU DIE!"; death stops time until NewLife
        // restores 100 health and time scale 1.
        string log = Play(Pd + "ChangeHealth -150", "wait 0.5", Pd + "ChangeHealth -10");
        Assert.Equal(1, Count(log, "Warning: YOU DIE!"));
        Assert.True(Find("Sounds/sndDie").GetComponent<AudioSource>().isPlaying);
        Assert.True(Find("Canvas/Lose").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Play(Gc + "NewLife", "wait 0.5");
        Assert.Equal(100, Data.healthCurrent);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find("Canvas/Lose").activeSelf);
        Play("call FPSController PlayerController Win");
        Assert.True(Find("Canvas/Win").activeSelf && !Find("Canvas/Lose").activeSelf);
    }

    [Fact]
    public void ExperienceRaisesTheLevelWithOneAdPerLevelUp()
    {
        Game();
        GameController gc = G;
        // XP 10 shows "10/15" at level 1, and 20 shows "20/30" at level 2. Adding 100 reaches
        // level 5. Two calls raised the level, and exactly two ads show.
        string log = Play(Gc + "PlayerXPAdd 10", "wait 0.1");
        Assert.Equal(1, gc.playerLVL);
        Assert.Equal("10/15", Text("XP"));
        log += Play(Gc + "PlayerXPAdd 10", "wait 0.1");
        Assert.Equal("20/30", Text("XP"));
        Assert.Equal("2", Text("Level"));
        log += Play(Gc + "PlayerXPAdd 100", "wait 0.1");
        Assert.Equal(5, gc.playerLVL);
        Assert.Equal(2, Count(log, "Ad shown now"));
    }

    [Fact]
    public void TheSunTurnsAndANewDayBeginsAtMidnight()
    {
        // Prefs go to a random temp file seeded with daytime 170. After 5.5 s stime is 180–182 and
        // "DAY 2" shows. Sun intensity and ambient red equal time, and exposure is 0.2 + 0.8 ×
        // time, e.g. 0.2 at time 0.
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "island-tests", Path.GetRandomFileName());
        PlayerPrefs.SetFloat("daytime", 170);
        Game(false);
        DayNightSurvival sky = G.daynight;
        Play("wait 5.5");
        Assert.InRange(sky.stime, 180, 182);
        Assert.Equal("DAY 2", Text("Day"));
        Assert.Equal(sky.time, sky.sun.intensity, 3);
        Assert.Equal(sky.time, RenderSettings.ambientLight.r, 3);
        Assert.Equal(0.2f + 0.8f * sky.time, sky.skybox.GetFloat("_Exposure"), 3);
        Assert.InRange(G.dayNightIndicator.eulerAngles.z, 357, 360);
    }

    [Fact]
    public void SleepingInBedFadesRestoresAndMovesTimeOn()
    {
        Game();
        // At the bed, sleeping fades to full black by 3 s, fills health and energy, and moves
        // stime on by 108–115. By 6.5 s it has faded back; away from the bed the sleep button
        // hides.
        Play(Pd + "ChangeHealth -40", Pd + "ChangeEnergy -60", "move FPSController -10 1 20", "wait 0.1");
        Assert.True(G.btnSleep.activeSelf);
        float before = G.daynight.stime;
        Play(Gc + "BtnSleep", "wait 3");
        Assert.Equal(1, G.faderBlack1.color.a, 2);
        Assert.Equal(100, Data.healthCurrent);
        Assert.Equal(100, Data.energyCurrent);
        Assert.InRange(G.daynight.stime - before, 108, 115);
        Play("wait 3.5");
        Assert.Equal(0, G.faderBlack1.color.a, 2);
        Assert.False(G.textSleeping.activeSelf);
        Play("move FPSController 0 1 0", "wait 0.1");
        Assert.False(G.btnSleep.activeSelf);
    }

    [Fact]
    public void UnderWaterTheFogAndOxygenBarsShowAndEnergyThenHealthDrain()
    {
        Game();
        UnderwaterCamera under = Data.underwaterCamera;
        // Energy is lowered to 10 before diving, and health drops while underwater. After 3 s,
        // oxygen is at 90–92. Surfacing restores the fog, hides the bar and refills oxygen to 100.
        Play(Pd + "ChangeEnergy -90", "move FPSController 0 -3 70", "wait 3");
        Assert.True(under.isUnder);
        Assert.Equal(under.fogColorUnder, RenderSettings.fogColor);
        Assert.True(Data.goBarOxygen.activeSelf);
        Assert.False(under.seagull.isPlaying);
        Assert.InRange(Data.oxygenCurrent, 90, 92);
        Assert.InRange(Data.healthCurrent, 80, 95);
        Play("move FPSController 0 1 0", "wait 1");
        Assert.False(under.isUnder);
        Assert.Equal(under.fogColorOver, RenderSettings.fogColor);
        Assert.False(Data.goBarOxygen.activeSelf);
        Assert.Equal(100, Data.oxygenCurrent);
    }

    [Fact]
    public void OverTheRiverWaterCanBeCollectedAfterTheCooldown()
    {
        Game();
        GameObject button = Find("Canvas/Game/Playing/CollectWater");
        // Over the river the collect button shows. Collecting gives one bottle and hides it, and
        // it shows again within 5 s. Leaving the river hides it.
        Play("move FPSController 0 1 70", "wait 0.2");
        Assert.True(button.activeSelf);
        Assert.True(Find("FPSController").GetComponent<SwimmingController>().inTaigaWater);
        Play(Gc + "LootTheWater", "call FPSController SearchWater PickWater", "wait 0.2");
        Assert.Equal(1, InventoryBackpack.Instance.itemsDictionary[ItemType.Bottle].count);
        Assert.False(button.activeSelf);
        Play("wait 5");
        Assert.True(button.activeSelf);
        Play("move FPSController 0 1 0", "wait 0.2");
        Assert.False(button.activeSelf);
    }

    [Fact]
    public void RadiationZonesSetWarmResistanceUntilTheLastIsLeft()
    {
        Game();
        AudioSource sound = G.soundRadiation;
        // Entering the zones sets WarmResistance to 10, then 5. Leaving them all gives 999999 and
        // stops the sound. ProcessRadiation sets 3 directly. In the added 7-resistance zone's
        // overlap the value stays 5.
        Play("move FPSController -30 1 -28", "wait 0.1");
        Assert.Equal(10, Data.WarmResistance);
        Assert.True(sound.isPlaying);
        Play("move FPSController -30 1 -34", "wait 0.1", "move FPSController -30 1 -40", "wait 0.1");
        Assert.Equal(5, Data.WarmResistance);
        Play("move FPSController -30 1 -60", "wait 0.1");
        Assert.Equal(999999, Data.WarmResistance);
        Assert.False(sound.isPlaying);
        Play(Gc + "ProcessRadiation Island/RadiationZone true");
        Assert.Equal(3, Data.WarmResistance);
        UnityEngine.Object.Instantiate(Find("Island/RadiationZone2"), new Vector3(-24, 1, -34), Quaternion.identity).GetComponent<RadiationZone>().radiationResistance = 7;
        Play("move FPSController -27 1 -40", "wait 0.1", "move FPSController -27 1 -34", "wait 0.1");
        Assert.Equal(5, Data.WarmResistance);
        Play("move FPSController -27 1 -37", "wait 0.1");
        Assert.Equal(5, Data.WarmResistance);
    }

    [Fact]
    public void AZoneLeftBehindByASceneLoadIsForgotten()
    {
        // A zone entered before the scene reload is not held once the player leaves in the new
        // scene.
        Game();
        Play("move FPSController -30 1 -30", "wait 0.1");
        Game();
        Play("move FPSController -30 1 -30", "wait 0.1", "move FPSController 0 1 0", "wait 0.1");
        Assert.Equal(999999, Data.WarmResistance);
        Assert.False(G.soundRadiation.isPlaying);
    }

    [Fact]
    public void RainAndRandomRainSwitchTheRainAndWaterStopsIt()
    {
        Game();
        Rain rain = Find("Rain").GetComponent<Rain>();
        RandomRain random = rain.GetComponent<RandomRain>();
        // The short timers make Rain switch off at 0.5 s and RandomRain switch it on at 1.5 s;
        // each later 0.5 s timer toggles it again. Underwater the rain stays on, but its particles
        // are hidden and stopped.
        rain.timer = 0.5f;
        random.timer = 1.5f;
        Play("wait 0.5");
        Assert.False(rain.on);
        Assert.Equal(0, rain.aus.volume);
        Assert.False(rain.prain.enableEmission);
        Play("wait 1");
        Assert.True(rain.on);
        Assert.Equal(1, rain.aus.volume);
        Assert.True(rain.prain.enableEmission);
        random.timer = 0.5f;
        Play("wait 0.6");
        Assert.False(rain.on);
        Assert.False(rain.prain.enableEmission);
        random.timer = 0.5f;
        Play("wait 0.6", "move FPSController 0 -3 70", "wait 0.1");
        Assert.True(rain.on);
        Assert.False(rain.prain.gameObject.activeSelf);
        Assert.False(rain.prain2.isPlaying);
    }

    [Fact]
    public void EveryThirdPauseAndFourthKillShowAnAd()
    {
        Game();
        // Pauses show an ad on every third call, and the inventory call does not count toward it.
        // Three deer kills give 150 scores and no ad; the fourth kill shows one.
        string log = Play(Gc + "ADSCounter pause", Gc + "ADSCounter pause", Gc + "ADSCounter inventory");
        Assert.Equal(0, Count(log, "Ad shown now"));
        Assert.Equal(1, Count(Play(Gc + "ADSCounter pause"), "Ad shown now"));
        for (int i = 0; i < 3; i++) UnityEngine.Object.Instantiate(Find("Island/Deer")).name = "Deer" + i;
        log = Play("call Island/Deer BotController GetHit 100", "call Deer0 BotController GetHit 100", "call Deer1 BotController GetHit 100", "wait 0.5");
        Assert.Equal(0, Count(log, "Ad shown"));
        Assert.Equal("150", Text("Scores"));
        Assert.Equal(1, Count(Play("call Deer2 BotController GetHit 100", "wait 0.5"), "Ad shown"));
    }

    [Fact]
    public void AnAdShowsEveryThreeMinutesUnlessThePlayerWasJustHurt()
    {
        Game();
        Play("call Island/Deer GameObject SetActive false");
        // Being hurt at 175 s stops an ad through 185 s; the next 180 s then shows exactly one.
        string log = Pass(175) + Play(Pd + "ChangeHealth -1") + Pass(10);
        Assert.Equal(0, Count(log, "Ad shown now"));
        Assert.Equal(1, Count(Pass(180), "Ad shown now"));
    }
}
