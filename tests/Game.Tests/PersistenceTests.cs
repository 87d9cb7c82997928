/*
 * Checks that values stored through xDataPrefs survive a quit and relaunch on the same data
 * folder: plain keys, keys under a group, and whole class instances, including ones holding
 * dictionaries. The constructor gives each test a fresh data folder. Each test adds the xData
 * component by hand, writes its values, then calls Kit.Restart, which quits so xData writes its
 * file, starts a new xData on the same folder, and then reads the values back.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PersistenceTests
{
    public PersistenceTests()
    {
        Kit.Fresh();
    }

    [Fact]
    public void ValuesAndClassInstancesAreReadBackAfterRestart()
    {
        new GameObject("xData").AddComponent<xData>();
        xDataPrefs.Set("ADdelayStart", 3);
        xDataPrefs.Set("Mission", "Daily-DateTime", "2024-01-02");
        xDataPrefs.SetClassInstance("FBDailyList", new List<string> { "f1", "f2" });
        Kit.Restart();
        Assert.Equal(3, xDataPrefs.Get<int>("ADdelayStart"));
        Assert.Equal("2024-01-02", xDataPrefs.Get<string>("Mission", "Daily-DateTime"));
        Assert.Equal(new[] { "f1", "f2" }, xDataPrefs.GetClassInstance<List<string>>("FBDailyList"));
    }

    [Fact]
    public void FileOfAnotherDeviceIsIgnoredAndReplaced()
    {
        // A pool made under a different identifier, saved where xData loads its file, stands for a
        // file copied from another device.
        var pool = new xDataPool("another-device");
        pool.keys.Add("ADdelayStart");
        pool.values.Add(7);
        xDataIO.Save(Application.persistentDataPath + "/DAT/xData.dat", xDataIO.Serialize(pool));
        new GameObject("xData").AddComponent<xData>();
        // Reading 0 instead of the saved 7 shows the foreign pool was not loaded.
        Assert.Equal(0, xDataPrefs.Get<int>("ADdelayStart"));
        xDataPrefs.Set("ADdelayStart", 5);
        Kit.Restart();
        // Reading 5 after the restart shows the foreign file was overwritten by this device's own.
        Assert.Equal(5, xDataPrefs.Get<int>("ADdelayStart"));
    }

    [Fact]
    public void SerializableDictionariesSurviveSaveAndLoad()
    {
        new GameObject("xData").AddComponent<xData>();
        var bin = new FBGiftsBin();
        bin.Gifts["req1"] = 2;
        bin.Reqs["req2"] = "friend";
        xDataPrefs.SetClassInstance("FBGiftsBin", bin);
        // This second bin leaves Gifts empty, so the save holds an empty dictionary followed by a
        // filled one.
        xDataPrefs.SetClassInstance("NoGifts", new FBGiftsBin { Reqs = { ["req3"] = "other" } });
        Kit.Restart();
        var back = xDataPrefs.GetClassInstance<FBGiftsBin>("FBGiftsBin");
        Assert.Equal(2, back.Gifts["req1"]);
        Assert.Equal("friend", back.Reqs["req2"]);
        // An empty dictionary reads as empty, and the one after it is still read.
        var none = xDataPrefs.GetClassInstance<FBGiftsBin>("NoGifts");
        Assert.Empty(none.Gifts);
        Assert.Equal("other", none.Reqs["req3"]);
    }
}
