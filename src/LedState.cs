namespace GarteRex
{
    /// <summary>
    /// Module1.wp maps the values 1 to 3 one to one to the device's LED states.
    /// </summary>
    public enum LedState
    {
        LED_OFF = 0,
        LED_RED = 1,
        LED_GREEN = 2,
        LED_ORANGE = 3
    }
}
