/*
 * Byte-sized enum with two members: DVB_S1 as 0 and DVB_S2 as 1.
 */
namespace GarteRex
{
    public enum DVB_STD : byte
    {
        DVB_S1 = 0,
        DVB_S2 = 1
    }
}
