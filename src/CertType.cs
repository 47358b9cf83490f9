namespace GarteRex
{
    /// <summary>
    /// The three SSL files that the device stores.
    /// </summary>
    public enum CertType
    {
        CA,
        Cert,
        Key
    }
}
