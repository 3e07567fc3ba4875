/*
 * Checks the native plug-in layer and several small scripts by reading the records kept in
 * Permission, Application and NativeDevice. ClearDevice resets those records and sets whether
 * permission prompts are granted. Tests that need the whole program start it from cleared saves.
 * The rest build single GameObjects after Frame.Reset and advance them with Frame.Step. The
 * Invoker test reaches that type by name through reflection and steps its coroutine by hand.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Android;
using UnityStandIn;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>G1 the native plug-in integration and G3 the small scripts.</summary>
[Collection("game")]
public class PluginTests
{
    static void ClearDevice(bool userGrants)
    {
        // Sets how later permission prompts are answered, then empties the lists and counters the
        // other tests assert on.
        Permission.userGrants = userGrants;
        Permission.requested.Clear();
        Permission.granted.Clear();
        Permission.denied.Clear();
        Application.userAuthorizations.Clear();
        NativeDevice.webViews.Clear();
        NativeDevice.shared.Clear();
        NativeDevice.toasts.Clear();
        NativeDevice.ratingsAsked = 0;
    }

    /// <summary>
    /// The three cases are all granted, all denied, and microphone granted beforehand, which must
    /// then never be asked.
    /// </summary>
    [Theory]
    [InlineData(true, null)]
    [InlineData(false, null)]
    [InlineData(true, Permission.Microphone)]
    public void FirstStartAsksEachPermissionInTurnOnlyOnce(bool userGrants, string grantedBefore)
    {
        ClearDevice(userGrants);
        if (grantedBefore != null) Permission.granted.Add(grantedBefore);
        // The expected prompt order leaves out the pre-granted permission, so the microphone case
        // expects three prompts.
        string[] asked = new[] { NativeFunctionalityIntegration.SMS_READ, "android.permission.RECEIVE_SMS", Permission.Microphone, Permission.ExternalStorageWrite }
            .Where(p => p != grantedBefore).ToArray();
        Game.ClearSaves();
        Game.Start();
        // Four answers exist once every permission is settled, with the pre-granted one counted in
        // granted.
        Assert.True(Game.Until(() => Permission.granted.Count + Permission.denied.Count == 4));
        Assert.Equal(asked, Permission.requested);
        // Except drops the pre-granted entry, and sorting by prompt order makes the comparison
        // independent of list order.
        Assert.Equal(userGrants ? asked : new string[0], Permission.granted.Except(new[] { grantedBefore }).OrderBy(p => Array.IndexOf(asked, p)));
        Assert.Equal(userGrants ? new string[0] : asked, Permission.denied.OrderBy(p => Array.IndexOf(asked, p)));
        Assert.Equal(userGrants, Application.HasUserAuthorization(UserAuthorization.WebCam));

        // After a quit and a fresh start, half a second of frames must bring no new prompt, so
        // earlier answers are remembered.
        Application.Quit();
        Permission.requested.Clear();
        Game.Start();
        Game.Until(() => false, 0.5);
        Assert.Empty(Permission.requested);
        Assert.Empty(Application.exceptions);
    }

    [Fact]
    public void WebViewLoadsOnePageAndUnloads()
    {
        ClearDevice(true);
        Game.ClearSaves();
        Game.Start();
        NativeFunctionalityIntegration.SharedInstance.OpenWebView("https://pay.example/1");
        Assert.True(Game.Until(() => NativeDevice.webViews.Count == 1));
        // The second page replaces the first: one loaded page with the second address, and one
        // active WebView object.
        NativeFunctionalityIntegration.SharedInstance.OpenWebView("https://pay.example/2");
        Assert.True(Game.Until(() => NativeDevice.webViews.Values.SequenceEqual(new[] { "https://pay.example/2" })));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<WebView>(), v => v.gameObject.activeInHierarchy);

        NativeFunctionalityIntegration.SharedInstance.CloseWebView();
        Assert.True(Game.Until(() => NativeDevice.webViews.Count == 0));
        Assert.Empty(Application.exceptions);
    }

    [Fact]
    public void ShareToastAndRatingReachTheDevice()
    {
        ClearDevice(true);
        Game.ClearSaves();
        Game.Start();
        // These calls are checked with no frames run, so they must reach the device records
        // immediately.
        NativeFunctionalityIntegration.SharedInstance.ShareRoomCode("R4821");
        NativeFunctionalityIntegration.SharedInstance.ShareReferalCode("REF7");
        NativeFunctionalityIntegration.SharedInstance.showToastMessage("Copied");
        NativeFunctionalityIntegration.SharedInstance.giveRatings();
        Assert.Equal(new[] { "R4821", "REF7" }, NativeDevice.shared);
        Assert.Equal(new[] { "Copied" }, NativeDevice.toasts);
        Assert.Equal(1, NativeDevice.ratingsAsked);
    }

    [Fact]
    public void DummyScriptWipesSavesOnStart()
    {
        Frame.Reset();
        PlayerPrefs.SetString("Settings", "{}");
        // Nothing is wiped when the component is added. The key disappears only after one frame
        // runs.
        new GameObject("Dummy").AddComponent<DummyScript>();
        Assert.True(PlayerPrefs.HasKey("Settings"));
        Frame.Step();
        Assert.False(PlayerPrefs.HasKey("Settings"));
    }

    [Fact]
    public void MultiKeyDictionaryMakesInnerDictionariesOnDemand()
    {
        MultiKeyDictionary<int, string, float> table = new MultiKeyDictionary<int, string, float>();
        Assert.False(table.ContainsKey(3, "pool"));
        table[3]["pool"] = 2.5f;
        Assert.True(table.ContainsKey(3, "pool"));
        Assert.False(table.ContainsKey(3, "deals"));
        // Reading table[4] adds that outer key with an empty inner dictionary, so Count is 2 for
        // keys 3 and 4.
        Assert.Empty(table[4]);
        Assert.Equal(2, table.Count);
        Assert.Equal(2.5f, table[3]["pool"]);
    }

    [Fact]
    public void PrefabSpawnerReturnsACopyOfThePrototype()
    {
        Frame.Reset();
        DummyPrefab prototype = new GameObject("Enemy").AddComponent<DummyPrefab>();
        PrefabSpawner spawner = new GameObject("Spawner").AddComponent<PrefabSpawner>();
        // The copy is a separate object named with "(Clone)", and the spawner keeps it in m_Copy.
        DummyPrefab copy = spawner.SpawnEnemy(prototype);
        Assert.NotNull(copy);
        Assert.NotSame(prototype, copy);
        Assert.Equal("Enemy(Clone)", copy.gameObject.name);
        Assert.Same(copy, spawner.m_Copy);
    }

    /// <summary>
    /// Counts Execute calls and stores the answer from ask as the request's authorization.
    /// </summary>
    sealed class Request : ICommand
    {
        readonly Func<bool> ask;
        bool authorized;
        public int executed;
        public Request(Func<bool> ask) { this.ask = ask; }
        public void Execute() { executed++; authorized = ask(); }
        public bool IsAuthorized() => authorized;
    }

    /// <summary>InitPermissionCache's Invoker asks until every request is granted, drops only granted ones, then runs its finish command.</summary>
    [Fact]
    public void PermissionInvokerWaitsForEveryGrantThenFinishes()
    {
        Type type = typeof(ICommand).Assembly.GetType("Invoker");
        // Invoker is created through its non-public constructor, found by name in ICommand's
        // assembly.
        object invoker = Activator.CreateInstance(type, true);
        bool grantLater = false;
        Request later = new Request(() => grantLater), now = new Request(() => true), finish = new Request(() => true);
        type.GetMethod("AddRquest").Invoke(invoker, new object[] { later });
        type.GetMethod("AddRquest").Invoke(invoker, new object[] { now });
        type.GetMethod("SetOnFinish").Invoke(invoker, new object[] { finish });
        System.Collections.IEnumerator routine = (System.Collections.IEnumerator)type.GetMethod("AsksPermission").Invoke(invoker, null);
        // Steps the coroutine at most 100 times. From step 12 on, the delayed request is granted,
        // so the routine can end well inside the cap.
        for (int step = 0; step < 100 && routine.MoveNext(); step++) grantLater = step >= 12;
        Assert.True(later.IsAuthorized());
        // The finish command must run exactly once, after the delayed grant.
        Assert.Equal(1, finish.executed);
    }

    [Theory]
    [InlineData(NetworkReachability.NotReachable, true)]
    [InlineData(NetworkReachability.ReachableViaLocalAreaNetwork, false)]
    public void ConnectionLostShowsItsCanvasOnlyWhenOffline(NetworkReachability reachability, bool shown)
    {
        Frame.Reset();
        Application.internetReachability = reachability;
        GameObject canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        new GameObject("ConnectionLost").AddComponent<ConnectionLostController>().canvas = canvas;
        // One frame with the given reachability decides the canvas: it is active only when the
        // device is NotReachable.
        Frame.Step();
        Assert.Equal(shown, canvas.activeSelf);
    }
}
