// The engine host's part: the player's input, one command a line.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    /// <summary>
    /// One frame at 60 frames a second, about 0.0167 s; each Engine.Step advances game time by this
    /// times Time.timeScale.
    /// </summary>
    const float Frame = 1f / 60f;
    static bool registered;

    public static void Boot()
    {
        // The flag keeps scenes and prefabs from being registered twice, so a repeat Boot only
        // reloads Home.
        if (!registered) Scenes.Register();
        registered = true;
        Engine.Load("Home");
        Engine.Step(Frame);
    }

    // click Type.Method [argument] | drive KMH | wait SECONDS | show
    public static void Do(string line)
    {
        // Splits into at most three words, and the third keeps its inner spaces, so a click
        // argument may contain spaces.
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // A blank line or one starting with # does nothing; a command missing its word throws, and
        // the read loop prints the error.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        switch (words[0])
        {
            case "click":
                Click(words[1], words.Length > 2 ? words[2] : null);
                // This frame lets scripts react to the click, and a scene load that the method
                // asked for takes effect in it.
                Engine.Step(Frame);
                break;
            case "drive":
                Drive(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "wait":
                // The frame count is seconds / Frame, rounded: wait 2 runs 120 frames, while wait
                // 0.005 gives 0.3, which rounds to no frame.
                for (int i = 0; i < Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Frame); i++) Engine.Step(Frame);
                break;
            case "show":
                if (words.Length > 1) ShowObject(words[1]);
                else Show();
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    // Calls the public method on the scene's component of that type, as a UI button would.
    static void Click(string target, string argument)
    {
        string[] names = target.Split('.');
        // The full type name is looked up in the game's assembly; text with no dot leaves names[1]
        // missing and throws.
        Type type = typeof(OBDAVIO_GameplayHandler).Assembly.GetType(names[0]) ?? throw new ArgumentException("no type " + names[0]);
        Object component = Object.FindObjectOfType(type) ?? throw new ArgumentException("no " + names[0] + " in this scene");
        MethodInfo method = type.GetMethod(names[1]) ?? throw new ArgumentException("no method " + target);
        ParameterInfo[] parameters = method.GetParameters();
        // Only the first parameter gets a value, so the methods this can call are those taking
        // none or one.
        object[] arguments = parameters.Length == 0 ? null : new[] { Argument(argument, parameters[0].ParameterType) };
        // DoNotWrapExceptions lets the method's own exception, rather than a
        // TargetInvocationException, reach the read loop, so its own message is printed.
        method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
    }

    /// <summary>
    /// A GameObject parameter is looked up in Scenes.Named, and an unknown name throws; other types
    /// are converted invariantly, so 1.5 parses alike on every machine.
    /// </summary>
    static object Argument(string text, Type type) =>
        type == typeof(GameObject) ? Scenes.Named[text] : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

    // What the throttle would do, while the car's controller is enabled.
    static void Drive(float kmh)
    {
        var player = Object.FindObjectOfType<OBDAVIO_PlayerHandler>();
        // Dividing km/h by 3.6 gives m/s, so drive 90 sets 25 m/s along the car's forward axis; a
        // disabled controller leaves the car as it is.
        if (player.GetComponent<RCC_CarControllerV3>().canControl)
            player.GetComponent<Rigidbody>().velocity = player.transform.forward * (kmh / 3.6f);
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", time scale " + Time.timeScale + ", skybox " + (RenderSettings.skybox ? RenderSettings.skybox.name : "none"));
        foreach (var text in Object.FindObjectsOfType<Text>())
            Console.WriteLine("  " + text.name + ": " + text.text);
        foreach (var slider in Object.FindObjectsOfType<Slider>())
            Console.WriteLine("  " + slider.name + ": " + slider.value.ToString("0.00"));
        foreach (var image in Object.FindObjectsOfType<Image>())
            Console.WriteLine("  " + image.name + ": " + image.sprite.name);
        foreach (var car in Object.FindObjectsOfType<OBDAVIO_PlayerHandler>())
            Console.WriteLine("  " + car.name + " at " + car.transform.position + ": " + car.speed.ToString("0") + " km/h, energy " + car.totalEnergy.ToString("0.0") + ", coins " + car.totalCoins + (car.GetComponent<RCC_CarControllerV3>().lightsOn ? ", lights on" : ""));
        PlayerPrefs.Save();
        Console.Write(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt")));
    }

    // An active object of the scene: where it stands, and its light.
    static void ShowObject(string name)
    {
        // GameObject.Find skips inactive objects, so a hidden object prints the same "not shown"
        // as one that doesn't exist.
        GameObject shown = GameObject.Find(name);
        if (shown == null)
        {
            Console.WriteLine(name + ": not shown");
            return;
        }
        Console.WriteLine(name + " at " + shown.transform.position + ", rotation " + shown.transform.eulerAngles);
        Light light = shown.GetComponent<Light>();
        // The colour is printed as a Vector3 of red, green and blue, which leaves out alpha.
        if (light != null)
            Console.WriteLine("  light " + new Vector3(light.color.r, light.color.g, light.color.b) + ", intensity " + light.intensity.ToString("0.00"));
    }
}
