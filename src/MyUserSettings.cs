/*
 * Keeps per-user values between runs through ApplicationSettingsBase: the window's size, place and
 * maximized state, the last file paths, SIM and SMS entries, an Enter-key flag and three SSL
 * strings. Each property reads and writes the base indexer under its own name. The framework
 * matches that key against the property that declares the setting, so a key string that differs
 * from its property name fails at run time. Values come from the user's config file on first
 * access and go back to it only when Save is called on the instance.
 */
using System.Configuration;
using System.Drawing;

namespace GarteRex
{
    /// <summary>
    /// The user's settings that the windows remember between starts.
    /// </summary>
    public sealed class MyUserSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// A user with no saved value gets this string converted by Size's type converter, so the
        /// window starts 820 wide and 680 high.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("820, 680")]
        public Size FormSize
        {
            // The boxed value already has the property's type, because the framework builds the
            // setting from that type, so the unboxing cast matches.
            get { return (Size)this["FormSize"]; }
            set { this["FormSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0, 0")]
        public Point FormLocation
        {
            get { return (Point)this["FormLocation"]; }
            set { this["FormLocation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool FormMaximized
        {
            get { return (bool)this["FormMaximized"]; }
            set { this["FormMaximized"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string FirmwareFile
        {
            get { return (string)this["FirmwareFile"]; }
            set { this["FirmwareFile"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ConfigFile
        {
            get { return (string)this["ConfigFile"]; }
            set { this["ConfigFile"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SimPIN
        {
            get { return (string)this["SimPIN"]; }
            set { this["SimPIN"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string TestSmsPhoneNumber
        {
            get { return (string)this["TestSmsPhoneNumber"]; }
            set { this["TestSmsPhoneNumber"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SmsPhoneNumber
        {
            get { return (string)this["SmsPhoneNumber"]; }
            set { this["SmsPhoneNumber"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool KeyEnterSendCmd
        {
            get { return (bool)this["KeyEnterSendCmd"]; }
            set { this["KeyEnterSendCmd"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SSLPrivKey
        {
            get { return (string)this["SSLPrivKey"]; }
            set { this["SSLPrivKey"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SSLCert
        {
            get { return (string)this["SSLCert"]; }
            set { this["SSLCert"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SSLCACert
        {
            get { return (string)this["SSLCACert"]; }
            set { this["SSLCACert"] = value; }
        }
    }
}
