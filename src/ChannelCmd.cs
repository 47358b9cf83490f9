namespace GarteRex
{
    /// <summary>
    /// Command carried by TranspondersGrid.ChannelCmdEvent.
    /// </summary>
    public enum ChannelCmd
    {
        None
    }
}
