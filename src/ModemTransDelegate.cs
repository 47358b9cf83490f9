/*
 * Callback taking a one-byte-marshalled bool rd and a string data.
 */
namespace GarteRex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    public delegate void ModemTransDelegate([MarshalAs(UnmanagedType.U1)] bool rd, string data);
}
