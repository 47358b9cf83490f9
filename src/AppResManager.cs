using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace GarteRex
{
    /// <summary>
    /// Gives the pictures embedded in the program by their names.
    /// </summary>
    public class AppResManager
    {
        private static AppResManager m_instance;

        public static AppResManager getInstance()
        {
            if (m_instance == null)
            {
                m_instance = new AppResManager();
            }
            return m_instance;
        }

        /// <summary>
        /// "Test Station 1" gives the resource Resources/TestStation1.png; null when there is none.
        /// </summary>
        public Image getPicture(string name)
        {
            string resName = "GarteRex.Resources." + name.Replace(" ", "") + ".png";
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resName);
            if (stream == null)
            {
                return null;
            }
            return Image.FromStream(stream);
        }
    }
}
