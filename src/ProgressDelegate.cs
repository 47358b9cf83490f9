/*
 * Callback taking one int, promil, and returning nothing.
 */
namespace GarteRex
{
    using System.Runtime.CompilerServices;

    public delegate void ProgressDelegate(int promil);
}
