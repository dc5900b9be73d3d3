/*
 * Base for the game tests, which drive the engine by stepping fixed frames of 1/30 s. Each test
 * gets its own save folder through the DRAWIT_DATA variable, and static state is reset both on
 * construction and in Dispose. Because that variable and the statics are process-wide, the
 * assembly attribute turns off parallel test runs. Reflection helpers read and write private
 * fields that the tests inspect or patch.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets a new save folder, a clean engine and, when it boots, the game server stand-in on loopback.</summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Run turns seconds into frames of this length: Run(0.5f) steps 15 frames and Run(1.5f) steps
    /// 45.
    /// </summary>
    protected const float FRAME = 1f / 30f;
    private readonly string m_dataDir;

    protected GameTest()
    {
        // A new GUID folder per test keeps one test's saves from reaching another.
        m_dataDir = Path.Combine(Path.GetTempPath(), "drawit-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("DRAWIT_DATA", m_dataDir);
        ResetStatics();
    }

    public void Dispose()
    {
        GameServer.GameServerHost.Stop();
        ResetStatics();
        try
        {
            // A folder that cannot be deleted is left behind rather than failing the test.
            Directory.Delete(m_dataDir, true);
        }
        catch (IOException)
        {
        }
    }

    /// <summary>
    /// Puts back the engine, the scores, network reachability and a set of private static flags.
    /// Without this reset, those values would carry from one test into the next within the same
    /// process.
    /// </summary>
    private static void ResetStatics()
    {
        Engine.Reset();
        GameScores.Reset();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        SetStatic(typeof(TensorFlow.AndroidTensorFlow), "numberOfRunningInfers", 0);
        SetStatic(typeof(HomeScreen), "s_started", false);
        SetStatic(typeof(GDPRReminderWidget), "s_isShowing", false);
        SetStatic(typeof(CrossPromotionInterstitialPopup), "s_tried", false);
        SetStatic(typeof(PopUpSubscription), "s_shownThisSession", false);
    }

    /// <summary>Starts the server stand-in (unless offline) and the boot scene, and runs until the settings are in.</summary>
    protected void Boot(bool server = true)
    {
        if (server)
        {
            Player.Boot.StartServer();
        }
        Player.Boot.Start();
        // A false from RunUntil after its timeout fails here with the given message.
        Assert.True(RunUntil(() => DrawItGameSettingsManager.Instance.GetGameSettings() != null && WordsManager.Instance.GetPack("pack_everyday") != null), "settings and word packs arrive");
        Run(0.5f);
    }

    /// <summary>A returning player: consent given and the tutorial done, saved in the last session.</summary>
    protected void BootToHome()
    {
        Boot();
        SetConsentAndTutorialDone();
        // The scene is thrown away but the save folder stays, so the second boot loads the saved
        // consent and tutorial flag.
        Engine.Reset();
        Boot();
        Assert.NotNull(Active<HomeScreen>());
    }

    protected static void SetConsent(bool agreed)
    {
        Core.Utils.SaveDataManager.SetBool("agreed_", Core.Bootstrap.Instance.GetGDPRData().version, agreed);
    }

    protected static void SetConsentAndTutorialDone(bool agreed = true)
    {
        SetConsent(agreed);
        Core.Utils.SaveDataManager.SetBool("COMPLETED_FTUE", true);
        Core.Utils.SaveDataManager.Instance.Save();
    }

    /// <summary>Runs frames for the given game time, giving the server's real answers time to arrive.</summary>
    protected static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FRAME); i++)
        {
            Engine.Step(FRAME);
            // The short sleep gives the server thread's answers time to arrive between frames.
            Thread.Sleep(1);
        }
    }

    protected static bool RunUntil(Func<bool> condition, float maxSeconds = 20f)
    {
        // The deadline is wall-clock time, not game time, so any number of frames may run before
        // it.
        DateTime deadline = DateTime.Now.AddSeconds(maxSeconds);
        while (!condition())
        {
            if (DateTime.Now > deadline)
            {
                return false;
            }
            Engine.Step(FRAME);
            Thread.Sleep(2);
        }
        return true;
    }

    /// <summary>The ad on screen is skipped: the ad network answers Skipped instead of playing it out.</summary>
    protected static void SkipAd()
    {
        // Takes the pending ad callback and stops the ad's coroutines so it cannot finish on its
        // own. It clears the field before calling the callback with Skipped.
        AdNetwork.Advertisement player = (AdNetwork.Advertisement)Static(typeof(AdNetwork.Advertisement), "s_player");
        Action<AdNetwork.ShowResult> callback = (Action<AdNetwork.ShowResult>)Field(player, "m_callback");
        player.StopAllCoroutines();
        SetField(player, "m_callback", null);
        callback(AdNetwork.ShowResult.Skipped);
    }

    protected static int Coins()
    {
        return Balance("coin");
    }

    protected static int Balance(string currency)
    {
        return Evrario.Market.BankManager.Instance.GetCurrencyBalance(currency);
    }

    protected static bool Owns(string code)
    {
        Evrario.Market.InventoryItemManager items = Evrario.Market.InventoryItemManager.Instance;
        return items.GetPlayerOwnsInventoryItem(items.GetInventoryItem(code));
    }

    /// <summary>The first active component of the type in the scene, or null.</summary>
    protected static T Active<T>() where T : Component
    {
        // Roots are searched in Engine order and inactive objects are skipped, so a hidden or
        // closed screen reads as null.
        foreach (GameObject root in Engine.Roots)
        {
            foreach (T c in root.GetComponentsInChildren<T>())
            {
                if (c.gameObject.activeInHierarchy)
                {
                    return c;
                }
            }
        }
        return null;
    }

    /// <summary>One stroke through the pointer, a frame per point.</summary>
    protected static void Draw(params float[] xy)
    {
        // Takes x,y pairs, pressing at each point for one frame and releasing at the last. It
        // needs an even count of at least two numbers.
        for (int i = 0; i < xy.Length; i += 2)
        {
            Input.SetMouse(new Vector3(xy[i], xy[i + 1], 0), true);
            Engine.Step(FRAME);
        }
        Input.SetMouse(new Vector3(xy[xy.Length - 2], xy[xy.Length - 1], 0), false);
        Engine.Step(FRAME);
    }

    private static FieldInfo FieldOf(Type type, string name)
    {
        // Walks up the base types because DeclaredOnly lookups miss private fields declared in a
        // base class; the most derived match wins. It throws ArgumentException with the field name
        // when no match is found.
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                return f;
            }
        }
        throw new ArgumentException(name);
    }

    protected static object Field(object target, string name)
    {
        return FieldOf(target.GetType(), name).GetValue(target);
    }

    protected static void SetField(object target, string name, object value)
    {
        FieldOf(target.GetType(), name).SetValue(target, value);
    }

    protected static object Static(Type type, string name)
    {
        return FieldOf(type, name).GetValue(null);
    }

    protected static void SetStatic(Type type, string name, object value)
    {
        FieldOf(type, name).SetValue(null, value);
    }
}
