/*
 * Registers two key strings in a shared key-to-bucket dictionary so that lookups of either one
 * resolve to this bucket. The class keeps the base class's GetAllowsCloudSave.
 */
using System.Collections.Generic;
using BucketDefinitions;
using UnityEngine;


public class BucketOnboardingLevelSkip : BucketBase
{
    const string BUCKET_KEY = "BUCKET_ONBOARDING_LEVEL_SKIP";

    public const string DIFFICULTY_ADJUSTED_LEVEL_OFFSET = "DIFFICULTY_ADJUSTED_LEVEL_OFFSET";
    public const string CURRENT_LEVEL_FAILS = "CURRENT_LEVEL_FAILS";

    public BucketOnboardingLevelSkip() : base()
    {
        
    }

    public override void AddKeys(Dictionary<string, BucketBase> keyBucketDict)
    {
        base.AddKeys(keyBucketDict);
        keyBucketDict.Add(DIFFICULTY_ADJUSTED_LEVEL_OFFSET, this);
        keyBucketDict.Add(CURRENT_LEVEL_FAILS, this);
    }

    public override string GetBucketKey()
    {
        return BUCKET_KEY;
    }
}
