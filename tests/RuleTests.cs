/*
 * Checks the limits and branches behind the job tests: each test repeats one scenario through a
 * local helper, changing a field, position or flag between runs, and reads the result from the
 * handler, the player or the shown panels. Scenes start as the base class's constructor leaves
 * them.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using GameOverState = OBDAVIO_GameplayHandler.GameOverState;

// The rules and branches the jobs rest on.
public class RuleTests : GameTest
{
    [Fact]
    public void RateUs_ShowsOnTheFirstAndThirdOfEveryFourGameOversUntilLikeIt()
    {
        Play("FreeRoam", adsForContinue: false);
        bool GameOverShowsRateUs()
        {
            // Each round restarts the scene so each game over belongs to a fresh run.
            Do("click OBDAVIO_MenuHandlerGameplay.RestartScene");
            Handler.GameOver(GameOverState.GameOver);
            Do("wait 5");
            return Shows("RateUsDialogue");
        }
        // Five game overs in a row alternate, starting with the dialogue shown; after Like_It it
        // never shows again.
        Assert.Equal(new[] { true, false, true, false, true }, Enumerable.Range(0, 5).Select(i => GameOverShowsRateUs()));
        Do("click OBDAVIO_MenuHandlerGameplay.Like_It");
        Assert.Equal(new[] { false, false }, Enumerable.Range(0, 2).Select(i => GameOverShowsRateUs()));
    }

    [Fact]
    public void GameOver_OffersTheVideoOnlyWithTheFlagAndAfterTheCooldown()
    {
        Play("FreeRoam");
        bool Continued()
        {
            Handler.GameOver(GameOverState.GameOver);
            Do("wait 0.1");
            return Handler.gameStarted;
        }
        Assert.True(Continued());
        // Waits run at the time scale of 1.2, so 51 s give 61.2 s of game time, past the 60 s
        // cooldown; an immediate second game over falls inside it.
        Do("wait 51");      // 60 s of game time
        Assert.True(Continued());
        Assert.False(Continued());
        Do("wait 2");
        Assert.True(Shows("Mirror"));       // the plain game over
        OBDAVIO_Properties.Instance.useUnityAdsForContinueTheGame = false;
        Do("click OBDAVIO_MenuHandlerGameplay.RestartScene");
        Assert.False(Continued());
    }

    [Fact]
    public void NearMiss_RewardIsClampedFrom100To2000()
    {
        Play("Highway");
        // All traffic is moved 1000 m away, so only TrafficCar1, placed 2 m to the side and 3 m
        // ahead, is passed close.
        foreach (var car in Find<OBDAVIO_TrafficPooling>().trafficCars)
            car.transform.position += new Vector3(0f, 0f, 1000f);
        int NearMiss(int combo)
        {
            Player.combo = combo;
            int coins = Player.totalCoins;
            Named("TrafficCar1").transform.position = new Vector3(2f, 0f, Player.transform.position.z + 3f);
            Do("drive 100", "wait 0.5");
            return Player.totalCoins - coins;
        }
        // Combo 0 gives the 100 minimum; combo 30 gives the 2000 maximum.
        Assert.Equal(100, NearMiss(0));
        Assert.Equal(2000, NearMiss(30));
    }

    [Fact]
    public void Energy_DrainsWithSpeedUpTo60KmhAndTheBatteryRefillsUpTo100()
    {
        Play("FreeRoam");
        // Facing 90 degrees keeps the drive off the coins and the battery, so only drain changes
        // the energy.
        Player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);      // away from the pick-ups
        float Drain(int kmh)
        {
            Player.totalEnergy = 50f;
            Do("drive " + kmh, "wait 1");
            return 50f - Player.totalEnergy;
        }
        float at30 = Drain(30), at60 = Drain(60), at120 = Drain(120);
        // Drain is 2 per second of game time at 60 km/h, so 2.4 per waited second; 30 km/h drains
        // half and 120 km/h no more than 60.
        Assert.Equal(2f * 1.2f, at60, 1);
        Assert.Equal(at60 / 2f, at30, 1);
        Assert.Equal(at60, at120, 1);

        Player.transform.rotation = Quaternion.identity;
        // Placed just before the battery, which adds 33: 90 plus 33 clamps to 100, less a little
        // drain.
        Player.transform.position = new Vector3(0f, 0.8f, 55f);
        Player.totalEnergy = 90f;
        Do("drive 30", "wait 0.5");
        Assert.InRange(Player.totalEnergy, 99f, 100f);      // 90 + 33, clamped
    }

    [Fact]
    public void Crash_EndsTheGameOnlyForTrafficInHighwayModeAt10MetersPerSecond()
    {
        Play("Highway", adsForContinue: false);
        bool Crash(int kmh)
        {
            TrafficAhead();
            Do("drive " + kmh, "wait 1.5");
            return !Handler.gameStarted;
        }
        // Crashes end the game only from 10 m/s: 30 km/h is 8.3 m/s, 50 km/h is 13.9 m/s, and only
        // traffic-layer cars in highway mode count.
        Assert.False(Crash(30));        // 8.3 m/s
        Named("TrafficCar0").layer = 0;
        Assert.False(Crash(50));
        Named("TrafficCar0").layer = LayerMask.NameToLayer("TrafficCar");
        Handler._gameType = OBDAVIO_GameplayHandler.GameType.arenaMode;
        Assert.False(Crash(50));
        Handler._gameType = OBDAVIO_GameplayHandler.GameType.highwayMode;
        Assert.True(Crash(50));         // 13.9 m/s
    }
}
