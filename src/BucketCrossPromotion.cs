/*
 * Declares one bucket's keys and registers them. AddKeys first lets the base class add its
 * entries, then maps nine key strings to this instance in the shared dictionary.
 * GetAllowsCloudSave returns false for this bucket. The public constants give other code the same
 * strings that AddKeys registers, so a renamed value changes the key it is found under.
 */
using System.Collections.Generic;
using BucketDefinitions;

public class BucketCrossPromotion : BucketBase
{
    const string BUCKET_KEY = "BUCKET_CROSS_PROMOTION";

    public const string CROSSPROMO_BOOT_COUNTER = "interstitial_boot_counter";

    public const string CROSSPROMO_BOOT_FIRST = "interstitial_boot_first";

    public const string INTERSTITITAL_SHOWN_TIMESTAMP = "interstitial_shown_timestamp";

    public const string INTERSTITITAL_SHOWN_THIS_SESSION = "interstitial_shown_this_session";

    public const string CROSSPROMO_ADD_COUNTER = "banner_counter";

    public const string CROSSPROMO_ADD_FIRST = "banner_first";
    
    public const string PROMOTION_HASH = "CrossPromotionLocHash";
    public const string PROMOTION_INDEX = "CrossPromotionLocIndex";
    public const string PROMOTION_DAY = "CrossPromotionLocDay";

    public BucketCrossPromotion() : base()
    {
    }

    public override string GetBucketKey()
    {
        return BUCKET_KEY;
    }

    public override bool GetAllowsCloudSave()
    {
        return false;
    }

    public override void AddKeys(Dictionary<string, BucketBase> keyBucketDict)
    {
        base.AddKeys(keyBucketDict);

        // The order of these calls does not affect lookups, but a string that is already in the
        // dictionary, from here or from any other bucket, makes Dictionary.Add throw.
        keyBucketDict.Add(CROSSPROMO_BOOT_COUNTER, this);
        keyBucketDict.Add(CROSSPROMO_BOOT_FIRST, this);
        keyBucketDict.Add(INTERSTITITAL_SHOWN_TIMESTAMP, this);
        keyBucketDict.Add(INTERSTITITAL_SHOWN_THIS_SESSION, this);
        keyBucketDict.Add(CROSSPROMO_ADD_FIRST, this);
        keyBucketDict.Add(CROSSPROMO_ADD_COUNTER, this);
        keyBucketDict.Add(PROMOTION_HASH, this);
        keyBucketDict.Add(PROMOTION_INDEX, this);
        keyBucketDict.Add(PROMOTION_DAY, this);
    }
}
