/*
 * Saves and loads a GenericProperties object and the 576-byte transponder area as text. write
 * emits one name=value line for each public instance property that has both get and set, then
 * th_cmp_param and tp_freq_tune, then 32 transponder lines. read first fills the area with 0xFF,
 * then applies each line by name and returns false at the first line without '=', unknown name or
 * bad value. format and parse are the shared conversions and use the invariant culture, so a file
 * reads the same on any locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace GarteRex
{
    /// <summary>
    /// The .txt database file: a name=value line per property of GenericProperties, then tp01 to
    /// tp32 with each transponder record as 36 hex digits. Blank lines and lines starting with #
    /// are skipped.
    /// </summary>
    internal static class TextDatabase
    {
        /// <summary>
        /// Only properties with both get and set are listed, so every name that write puts out can
        /// be set again by read.
        /// </summary>
        private static IEnumerable<PropertyInfo> properties()
        {
            foreach (PropertyInfo property in typeof(GenericProperties).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.CanWrite)
                {
                    yield return property;
                }
            }
        }

        private static string format(object value)
        {
            if (value is bool)
            {
                // Booleans are written as 1 and 0, the only two forms parse accepts for them.
                return ((bool)value) ? "1" : "0";
            }
            if (value is ushort[])
            {
                // Arrays become a comma list; {1, 20, 300} gives "1,20,300", which parse splits
                // again.
                return String.Join(",", (ushort[])value);
            }
            // Null gives an empty string, and a decimal number is written with a dot whatever the
            // machine's locale.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value of text for a property of type type; throws when it is no such value.
        /// </summary>
        private static object parse(string text, Type type)
        {
            if (type == typeof(string))
            {
                // Strings are not trimmed, so spaces after '=' are kept and a value reads back
                // exactly as it was written.
                return text;
            }
            text = text.Trim();
            if (type == typeof(bool))
            {
                if (text != "0" && text != "1")
                {
                    throw new FormatException(text);
                }
                return text == "1";
            }
            if (type == typeof(ushort[]))
            {
                // An element above 65535 throws OverflowException, and a non-number throws
                // FormatException; read turns either one into false.
                return Array.ConvertAll(text.Split(','), v => UInt16.Parse(v.Trim(), CultureInfo.InvariantCulture));
            }
            // Convert.ChangeType covers the other types; "300" for a byte property throws
            // OverflowException, so read returns false.
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        public static void write(string fileName, GenericProperties genProp, byte[] tps)
        {
            StringBuilder text = new StringBuilder();
            foreach (PropertyInfo property in properties())
            {
                text.AppendLine(property.Name + "=" + format(property.GetValue(genProp, null)));
            }
            text.AppendLine("th_cmp_param=" + format(genProp.th_cmp_param));
            text.AppendLine("tp_freq_tune=" + format(genProp.tp_freq_tune));
            for (int i = 0; i < 32; i++)
            {
                // Record i uses bytes i*18 to i*18+17, so tp02 is bytes 18 to 35, written as 36
                // hex digits once BitConverter's dashes are removed. tps needs at least 576 bytes,
                // or BitConverter throws.
                text.AppendLine(String.Format("tp{0:D2}={1}", i + 1, BitConverter.ToString(tps, i * 18, 18).Replace("-", "")));
            }
            File.WriteAllText(fileName, text.ToString());
        }

        /// <summary>
        /// Reads the file into genProp and the transponder area tps; false on an unknown name or
        /// a bad value.
        /// </summary>
        public static bool read(string fileName, GenericProperties genProp, byte[] tps)
        {
            for (int i = 0; i < tps.Length; i++)
            {
                // Every record starts as 0xFF, so a tp line missing from the file leaves that
                // record all 0xFF.
                tps[i] = 0xFF;
            }
            try
            {
                foreach (string line in File.ReadAllLines(fileName))
                {
                    // Only a # in the very first column marks a comment; an indented # line is
                    // parsed as a setting and fails.
                    if (line.Trim().Length == 0 || line.StartsWith("#"))
                    {
                        continue;
                    }
                    // The first '=' splits the line, so a value may itself contain '='.
                    int eq = line.IndexOf('=');
                    if (eq < 0)
                    {
                        return false;
                    }
                    string name = line.Substring(0, eq).Trim();
                    string value = line.Substring(eq + 1);
                    int tpNumber;
                    PropertyInfo property = typeof(GenericProperties).GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                    // The tp01..tp32 names are checked before the property lookup. "tp1" or "tp33"
                    // falls through to that lookup instead. Int32.TryParse also takes "tp+1" or
                    // "tp 1" as record 1.
                    if (name.Length == 4 && name.StartsWith("tp") && Int32.TryParse(name.Substring(2), out tpNumber) && tpNumber >= 1 && tpNumber <= 32)
                    {
                        value = value.Trim();
                        if (value.Length != 36)
                        {
                            return false;
                        }
                        for (int i = 0; i < 18; i++)
                        {
                            // A pair that is not hex, such as "G0", throws FormatException, and
                            // read returns false.
                            tps[(tpNumber - 1) * 18 + i] = Byte.Parse(value.Substring(i * 2, 2), NumberStyles.AllowHexSpecifier);
                        }
                    }
                    else if (name == "th_cmp_param")
                    {
                        genProp.th_cmp_param = (byte)parse(value, typeof(byte));
                    }
                    else if (name == "tp_freq_tune")
                    {
                        genProp.tp_freq_tune = (bool)parse(value, typeof(bool));
                    }
                    else if (property != null && property.CanWrite)
                    {
                        // parse gives an object of exactly the property's type, as SetValue
                        // requires.
                        property.SetValue(genProp, parse(value, property.PropertyType), null);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (FormatException)
            {
                // Lines applied before the bad one stay in genProp and tps. File errors such as a
                // missing file are not caught here and reach the caller.
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
            return true;
        }
    }
}
