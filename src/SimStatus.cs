namespace GarteRex
{
    /// <summary>
    /// Every status from PIN_WRONG up needs the PIN dialog, so the order must be kept.
    /// </summary>
    public enum SimStatus
    {
        NOT_INIT = 0,
        NO_SIM,
        PIN_OK,
        PIN_WRONG,
        eSimLocked,
        eSimPIN,
        eSimPUK,
        eSimPIN2,
        eSimPUK2
    }
}
