/*
 * Byte-sized enum of four members, SAT_A to SAT_D, numbered 0 to 3.
 */
namespace GarteRex
{
    public enum SAT_POS : byte
    {
        SAT_A = 0,
        SAT_B = 1,
        SAT_C = 2,
        SAT_D = 3
    }
}
