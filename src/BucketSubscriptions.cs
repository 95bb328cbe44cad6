/*
 * Maps three key strings to this bucket in the caller's dictionary, after the base class adds its
 * own entries.
 */
using System.Collections.Generic;
using BucketDefinitions;

public class BucketSubscriptions : BucketBase
{
	const string BUCKET_KEY = "BUCKET_SUBSCRIPTIONS";
	public const string SHOWN_ON_BOOT = "shown_on_boot";
	/// <summary>
	/// These two are static fields rather than const, so AddKeys registers whatever value they hold
	/// at the moment it runs.
	/// </summary>
	public static string TIMES_SHOWN_AUTO = "times_shown_auto";
	public static string FULL_SCREEN_X_BOOTS_MET = "FULL_SCREEN_X_BOOTS_MET";

    public BucketSubscriptions() : base()
    {
    }

    public override string GetBucketKey()
    {
        return BUCKET_KEY;
    }

    public override void AddKeys(Dictionary<string, BucketBase> keyBucketDict)
    {
        base.AddKeys(keyBucketDict);
        
        keyBucketDict.Add(SHOWN_ON_BOOT, this);
        keyBucketDict.Add(TIMES_SHOWN_AUTO, this);
        keyBucketDict.Add(FULL_SCREEN_X_BOOTS_MET, this);
    }
}
