namespace Tizen.TV.Graphics.Avatar
{
    /// <summary>
    /// A motion's data: motion capture (BVH) or blend shapes (JSON).
    /// </summary>
    public enum MotionTypes
    {
        Bvh,
        Json,
    }
}
