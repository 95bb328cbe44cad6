/*
 * Checks that SaveDataManager stores each key as key=value inside the PlayerPrefs string of the
 * bucket that registered it, with unregistered keys going to BUCKET_GENERAL. It also checks that
 * cloud saves send only some buckets, that a saved value survives a restart, and that a key
 * claimed by two buckets throws on access.
 */
using System;
using Core.Utils;
using EvrarioServer;
using UnityEngine;
using Xunit;

public class SaveDataTests : GameTest
{
    [Fact]
    public void ValuesLandInTheBucketThatRegisteredTheirKey()
    {
        SaveDataManager.SetInt(BucketClientAB.AB_GROUP_KEY, 2);
        SaveDataManager.SetInt(BucketOnboardingLevelSkip.CURRENT_LEVEL_FAILS, 4);
        SaveDataManager.SetInt(BucketCrossPromotion.CROSSPROMO_ADD_COUNTER, 7);
        SaveDataManager.SetInt("current_quest_index", 5);

        Assert.Equal("AB_GROUP=2", PlayerPrefs.GetString("BUCKET_CLIENT_AB"));
        Assert.Equal("CURRENT_LEVEL_FAILS=4", PlayerPrefs.GetString("BUCKET_ONBOARDING_LEVEL_SKIP"));
        // The constant's stored key name is banner_counter, not its field name.
        Assert.Equal("banner_counter=7", PlayerPrefs.GetString("BUCKET_CROSS_PROMOTION"));
        Assert.Equal("current_quest_index=5", PlayerPrefs.GetString("BUCKET_GENERAL"));
    }

    [Fact]
    public void CloudSaveSendsOnlyBucketsThatAllowIt()
    {
        // s_saved is static and may hold entries from earlier tests.
        CloudSaveServer.s_saved.Clear();
        MonoSingleton<SaveDataManager>.Instance.Save(false);
        Assert.Empty(CloudSaveServer.s_saved);

        MonoSingleton<SaveDataManager>.Instance.Save(true);
        // Cross promotion is left out, and the buckets arrive in this order.
        Assert.Equal(new[] { "BUCKET_CLIENT_AB", "BUCKET_ONBOARDING_LEVEL_SKIP", "BUCKET_SUBSCRIPTIONS", "BUCKET_GENERAL" }, CloudSaveServer.s_saved.Keys);
    }

    [Fact]
    public void MissionIndexContinuesAfterRestart()
    {
        StartMenu();
        Click("SwapButton");
        // Dispose destroys the objects but keeps PlayerPrefs, so the restarted menu reads index 1.
        Dispose();

        StartMenu();
        Assert.Equal("两个敌人在追你", Shown("Desc"));
    }

    [Fact]
    public void KeyRegisteredByTwoBucketsThrows()
    {
        string registered = BucketSubscriptions.TIMES_SHOWN_AUTO;
        // The static is repointed at the AB key, so two buckets claim it. The next access of any
        // key throws, and finally restores the key for later tests.
        BucketSubscriptions.TIMES_SHOWN_AUTO = BucketClientAB.AB_GROUP_KEY;
        try
        {
            Assert.Throws<ArgumentException>(() => SaveDataManager.GetInt("current_quest_index", 0));
        }
        finally
        {
            BucketSubscriptions.TIMES_SHOWN_AUTO = registered;
        }
    }
}
