/*
 * Runs the game against a local GameServer on a free loopback port, with the HOSTS setting sending
 * the three remote host names to it. Each request line the server logs is added to received under
 * a lock, and Received filters those lines by substring. Until steps 0.1 s frames for up to ten
 * real seconds, since answers come over real sockets. Serve writes a changed copy of the bundled
 * table and its header into the folder the server reads. Dispose clears HOSTS, DEVICE_MODEL and
 * DATA_PATH and disposes the server, so other tests run without it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Analytics and their chat mirror, the game server log, remote tables: against the server stand-in.</summary>
public class ServerTests : IDisposable
{
    readonly List<string> received = new List<string>();
    readonly List<string> analytics = new List<string>();
    readonly string tables = Launch.NewDataFolder();
    readonly GameServer server;

    public ServerTests()
    {
        // Port 0 lets the system pick a free port; stopping the probe frees it for the server.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = new GameServer(tables, port, line => { lock (received) received.Add(line); });
        Settings.Set("HOSTS", string.Join(",", new[] { "YOUR_FIREBASE_DB.firebaseio.com", "logserver.example", "wh.jandi.com" }
            .Select(host => host + "=127.0.0.1:" + port)));
        Report.Received += Note;
    }

    public void Dispose()
    {
        Report.Received -= Note;
        Settings.Set("HOSTS", "");
        Settings.Set("DEVICE_MODEL", null);
        Settings.Set("DATA_PATH", null);
        server.Dispose();
    }

    void Note(string service, string text)
    {
        if (service == "analytics") analytics.Add(text);
    }

    string[] Received(string what)
    {
        lock (received) return received.Where(line => line.Contains(what)).ToArray();
    }

    /// <summary>Runs frames until the condition holds (the server answers in real time).</summary>
    static void Until(Func<bool> condition)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // The condition is checked once more after the loop so a timeout fails as an assertion.
        while (!condition() && clock.Elapsed.TotalSeconds < 10)
        {
            Launch.Run("wait 0.1");
        }
        Assert.True(condition());
    }

    static bool Shows(string text)
    {
        return Launch.Run("show").Contains(text);
    }

    /// <summary>The bundled table with another DataVersion and power upgrade cost, and its header.</summary>
    void Serve(int version)
    {
        // Sets the header's DataVersion and PowerUpgradeCostA0 to 600; the whole table is served
        // as .json and the header alone as header.json.
        JObject table = JObject.Parse(File.ReadAllText(Path.Combine(Resources.Folder, "Tables", "MainTable.txt")));
        table["header"]["DataVersion"] = version;
        table["upgrade"]["PowerUpgradeCostA0"] = 600;
        File.WriteAllText(Path.Combine(tables, ".json"), table.ToString());
        File.WriteAllText(Path.Combine(tables, "header.json"), table["header"].ToString());
    }

    [Fact]
    public void EventsCarryTheClientVersionAndTheQaDeviceMirrorsThemToTheChat()
    {
        // With this DEVICE_MODEL events are also posted to the webhook host.
        Settings.Set("DEVICE_MODEL", "samsung SM-G920S");
        Launch.Start();
        Launch.Run("wait 1");

        // Session start analytics carry VERSION_MOBILE_CLIENT=1.0.0, and the webhook must get
        // exactly one post of that event.
        Assert.Contains(analytics, a => a.StartsWith("PLAYER_SESSION_START_M ") && a.Contains(" VERSION_MOBILE_CLIENT=1.0.0"));
        Until(() => Received("POST wh.jandi.com/connect-api/webhook/YOUR_TEAM_ID/YOUR_QA_WEBHOOK_TOKEN {\"body\":\"PLAYER_SESSION_START_M\"").Length == 1);
    }

    [Fact]
    public void TheLogServerHearsTheLaunchTheResumeAndAPaidPurchase()
    {
        Launch.Start();
        // The log server hears a first event at launch and a resume event after pause and resume.
        Until(() => Received("POST logserver.example/api/ reqData=").Any(r => r.Contains("\"byEvent\":\"first\"")));

        Launch.Run("pause", "resume");
        Until(() => Received("POST logserver.example/api/ reqData=").Any(r => r.Contains("\"byEvent\":\"resume\"")));

        Until(() => Shows("popup: PopupGdpr"));
        // The next store purchase is paid, so the payment post must carry a JSON receipt.
        StoreTestHooks.PayNextPurchase = true;
        Launch.Run("tap PopupGdpr.OnClickClose", "tap ShopButton", "tap ShopPanel.OnClickProduct1");
        Until(() => Received("POST logserver.example/api/payment reqData=").Any(r => r.Contains("\"receipt\":\"{")));
    }

    [Fact]
    public void ANewerServerTableIsDownloadedCachedAndUsedOnTheNextLaunch()
    {
        string folder = Launch.NewDataFolder();
        Serve(1);
        Launch.Start(folder);
        Until(() => Shows("popup: PopupGdpr"));
        // Version 1 equals the local table's version, so the full table is never fetched and the
        // cost stays 60.
        Assert.Empty(Received("GET your_firebase_db.firebaseio.com/.json"));
        Assert.Equal(60, DataManager.Instance.DBDatas.upgrade.PowerUpgradeCostA0);

        Serve(2);
        // DATA_PATH points at a project folder holding Resources/Tables, where the fetched table
        // is saved as MainTable.txt.
        string project = Directory.CreateDirectory(Path.Combine(folder, "project", "Resources", "Tables")).Parent.Parent.FullName;
        Settings.Set("DATA_PATH", project);
        Launch.Start(folder);
        // Version 2 is newer: the table is fetched once, applied, and written to disk.
        Until(() => DataManager.Instance.DBDatas.upgrade.PowerUpgradeCostA0 == 600);
        Assert.Matches("\"PowerUpgradeCostA0\": ?600", File.ReadAllText(Path.Combine(project, "Resources", "Tables", "MainTable.txt")));
        Assert.Single(Received("GET your_firebase_db.firebaseio.com/.json"));
        Launch.Run("quit");

        // With no hosts the third launch can only use the saved version 2 table, and the lobby
        // price comes from its cost.
        Settings.Set("HOSTS", "");
        Launch.Start(folder);
        Assert.Equal(2, DataManager.Instance.DBDatas.header.DataVersion);
        Assert.Matches("PowerButtonPrice\\w*: 660", Launch.Run("wait 1", "show"));
    }

    [Fact]
    public void AServerWithoutTheTablesLeavesTheLocalTableInForce()
    {
        Launch.Start();
        Until(() => Shows("popup: PopupGdpr"));

        // The header is not found, so the full table is never requested and version 1 with cost 60
        // stays in force.
        Assert.Single(Received("GET your_firebase_db.firebaseio.com/header.json: not found"));
        Assert.Empty(Received("/.json"));
        Assert.Equal(1, DataManager.Instance.DBDatas.header.DataVersion);
        Assert.Equal(60, DataManager.Instance.DBDatas.upgrade.PowerUpgradeCostA0);
    }
}
