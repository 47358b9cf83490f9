/*
 * Parameterless callback whose bool result is marshalled as one byte.
 */
namespace GarteRex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool TestDelegate();
}
