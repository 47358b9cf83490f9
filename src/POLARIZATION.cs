/*
 * Byte-sized enum: VERTICAL is 0 and HORIZONTAL is 2, leaving 1 unnamed.
 */
namespace GarteRex
{
    public enum POLARIZATION : byte
    {
        VERTICAL = 0,
        HORIZONTAL = 2
    }
}
