/*
 * Reasons the last database file operation failed; None when it succeeded.
 */
namespace GarteRex
{
    public enum BootLibErrors
    {
        None,
        PropWriteFailed,
        TpWriteFailed,
        WrongConfigFile
    }
}
