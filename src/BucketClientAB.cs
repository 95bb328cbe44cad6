/*
 * Maps the one AB group key to this bucket in a caller-supplied dictionary; GetAllowsCloudSave is
 * not overridden, so the base class decides it.
 */
using System.Collections.Generic;
using BucketDefinitions;
using UnityEngine;


public class BucketClientAB : BucketBase
{
    
    const string BUCKET_KEY = "BUCKET_CLIENT_AB";

    public const string AB_GROUP_KEY = "AB_GROUP";

    public BucketClientAB() : base()
    {
       
    }

    public override string GetBucketKey()
    {
        return BUCKET_KEY;
    }

    public override void AddKeys(Dictionary<string, BucketBase> keyBucketDict)
    {
        base.AddKeys(keyBucketDict);
        keyBucketDict.Add(AB_GROUP_KEY, this);
    }
}
