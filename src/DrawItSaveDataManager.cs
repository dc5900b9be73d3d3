/// <summary>
/// Extends the base save manager with word, progress, gacha and VIP subscription buckets, created
/// after the base buckets so both sets get registered.
/// </summary>
public class DrawItSaveDataManager : Evrario.Utils.EvrarioSaveDataManager
{
    public static DrawItSaveDataManager Instance
    {
        get { return GetTypedInstance<DrawItSaveDataManager>(); }
    }

    protected override void CreateBuckets()
    {
        base.CreateBuckets();
        this.AddBucket(new BucketWords(), false);
        this.AddBucket(new BucketProgress(), false);
        this.AddBucket(new BucketGatcha(), false);
        this.AddBucket(new BucketDrawItSubscription(), false);//VIP stuff

    }
}
