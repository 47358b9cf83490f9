using System.Text;

namespace GarteRex
{
    public static class AppUtils
    {
        /// <summary>
        /// Replaces "%tag", or "%Ntag" cut to N characters, with value.
        /// </summary>
        public static void overrideVar(StringBuilder sb, string tag, string value)
        {
            Module1.aiy(sb, tag, value);
        }

        /// <summary>
        /// The writing twin of Module1.aiv: appends a block with the given key and size in place of
        /// the 255 end tag of the list in buf, ends the list again after it, and returns the
        /// block's data. Returns null when buf is null.
        /// </summary>
        public static unsafe byte* exportData(int key, byte* buf, int size)
        {
            if (buf == null)
            {
                return null;
            }
            byte* p = buf;
            while (*p != 255)
            {
                p = p + *(p + 1) + 2;
            }
            *p = (byte)key;
            *(p + 1) = (byte)size;
            *(p + 2 + size) = 255;
            return p + 2;
        }
    }
}
