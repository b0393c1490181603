namespace Tizen.TV.System.KeyLockControlMan
{
    /// <summary>
    /// The lock kinds of <see cref="KeyLockControl"/> (power, volume, edit key, channel). No caller names a member and
    /// no file gives the native numbers (see the README).
    /// </summary>
    public enum KeyLockType_k
    {
    }
}
