namespace GarteRex
{
    /// <summary>
    /// What the Worker reports to the window through ReportProgress.
    /// </summary>
    public class State
    {
        public enum Status
        {
            CONNECTED,
            DISCONNECTED,
            MODEM_READY,
            SIM_STATUS,
            FW_VERSION,
            MODEM_AT_CMD,
            MODEM_ANSWER
        }

        public Status state;
        public string strData;
        public SimStatus simStatus;
    }
}
