namespace GarteRex
{
    public static class StringUtils
    {
        /// <summary>
        /// Turns the line breaks typed in a text box into the two characters \n that the device's
        /// templates store.
        /// </summary>
        public static string fromMultiline(string s)
        {
            return s.Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
        }

        /// <summary>
        /// Turns the stored \n back into CR LF for display.
        /// </summary>
        public static string Unescape(string s)
        {
            return (s == null) ? null : s.Replace("\\n", "\r\n");
        }
    }
}
