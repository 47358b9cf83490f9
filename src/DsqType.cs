/*
 * Byte-sized enum of five members numbered 0 to 4, starting at NoDsq.
 */
namespace GarteRex
{
    public enum DsqType : byte
    {
        NoDsq = 0,
        DiSEqC_1_0 = 1,
        DiSEqC_1_1 = 2,
        Unicable_I = 3,
        Unicable_II = 4
    }
}
