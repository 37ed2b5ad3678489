using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is shared state: one test at a time, each from clean PlayerPrefs and a freshly loaded "Home".
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected GameTest()
    {
        Game.Boot();      // leaving the last test's scene saves its coins
        PlayerPrefs.DeleteAll();
        Game.Boot();
    }

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines) Game.Do(line);
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    protected static GameObject Named(string name) => Scenes.Named[name];
    protected static OBDAVIO_MenuHandlerMainMenu Menu => Find<OBDAVIO_MenuHandlerMainMenu>();
    protected static OBDAVIO_MenuHandlerGameplay Hud => Find<OBDAVIO_MenuHandlerGameplay>();
    protected static OBDAVIO_GameplayHandler Handler => Find<OBDAVIO_GameplayHandler>();
    protected static OBDAVIO_PlayerHandler Player => Find<OBDAVIO_PlayerHandler>();
    protected static string Text(string name) => Named(name).GetComponent<UnityEngine.UI.Text>().text;
    protected static bool Shows(string name) => Named(name).activeInHierarchy;

    protected static void Play(string scene, bool adsForContinue = true)
    {
        OBDAVIO_Properties.Instance.useUnityAdsForContinueTheGame = adsForContinue;
        Do("click OBDAVIO_MenuHandlerMainMenu.Load_Level " + scene);
    }

    // Puts a traffic car still in the player's lane, just ahead.
    protected static void TrafficAhead(string name = "TrafficCar0")
    {
        var car = Named(name);
        car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        car.transform.position = Player.transform.position + new Vector3(0f, -0.8f, 8f);
    }
}
