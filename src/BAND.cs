/*
 * Byte-sized enum with two members: LOW as 0 and HIGH as 1.
 */
namespace GarteRex
{
    public enum BAND : byte
    {
        LOW = 0,
        HIGH = 1
    }
}
