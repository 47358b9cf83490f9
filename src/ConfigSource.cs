namespace GarteRex
{
    /// <summary>
    /// Where the configuration shown in the editor came from.
    /// </summary>
    public enum ConfigSource
    {
        UNKNOWN,
        DEVICE,
        FILE
    }
}
