namespace GarteRex
{
    /// <summary>
    /// A configuration as a database file holds it: the general properties and the 32
    /// transponders, with the reason of the last failed file operation.
    /// </summary>
    public class Database
    {
        public GenericProperties genProperties;
        public Transponder[] tpList;
        public BootLibErrors lastError;

        /// <summary>
        /// Makes the transponder list that importDb fills.
        /// </summary>
        public Database(GenericProperties genProp)
            : this(genProp, new Transponder[32])
        {
        }

        public Database(GenericProperties genProp, Transponder[] tps)
        {
            this.genProperties = genProp;
            this.tpList = tps;
            this.lastError = BootLibErrors.None;
        }
    }
}
