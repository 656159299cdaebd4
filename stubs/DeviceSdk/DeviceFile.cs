// Plain stand-in for the attendance devices behind the device SDKs (ZKTeco zkemkeeper, FK, Anviz), written from the
// data-collector service's calls. No device is contacted: each device address is a small text file that holds the
// device's users, cards, fingerprint templates and punches, and the SDK stand-ins read (and, for "clear log", rewrite)
// that file. This reader is shared by zkemkeeper.dll and the FK/Anviz wrappers compiled into the service.
//
// Folder: appSettings key "DeviceStandInFolder" of the running program (default "devices"); a relative folder is
// taken under the program's folder. File: "<ip>_<port>.txt", the port being the one the SDK connects on (ZKTeco 4370,
// FK 5005, Anviz 5010). No file means the device is unreachable.
//
// Text file, UTF-8, one record per line, fields separated by '|'. Blank lines and lines starting with '#' are kept
// but ignored. Empty trailing fields take the default shown.
//   OPT|name|value                                   a device option; names read by the stand-ins:
//                                                      TFT (1 = TFT terminal with string enroll numbers, default 0),
//                                                      ~ZKFPVersion (fingerprint algorithm, e.g. 10),
//                                                      FirmwareVersion (e.g. "Ver 6.60 Apr 12 2019"),
//                                                      CommKey (communication password, default 0 = none),
//                                                      StringID (FK: 1 = logs carry string enroll numbers, default 0)
//   USER|enroll|name|password|privilege|enabled|card  privilege default 0, enabled 1/0 (default 1), card default empty
//   TMPL|enroll|finger|flag|data                      finger 0-9, flag default 1 (valid), data = template text
//   PUNCH|enroll|yyyy-MM-dd HH:mm:ss|verifyMode|inOutMode|workcode
//                                                     verifyMode, inOutMode, workcode default 0; inOutMode is the raw
//                                                     state code of the device family (ZKTeco 0-5, FK codes, Anviz
//                                                     128 = in / 129 = out)
// Example:
//   OPT|TFT|1
//   USER|1001|Asha Rao||0|1|4455667
//   TMPL|1001|6|1|TVNTUzIxAAAD...
//   PUNCH|1001|2024-05-10 09:02:11|1|0|0
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Text;

namespace DeviceSdk
{
    /// <summary>One USER line.</summary>
    internal sealed class DeviceUser
    {
        public string EnrollNumber;
        public string Name;
        public string Password;
        public int Privilege;
        public bool Enabled;
        public string CardNumber;
    }

    /// <summary>One TMPL line.</summary>
    internal sealed class DeviceTemplate
    {
        public string EnrollNumber;
        public int FingerIndex;
        public int Flag;
        public string Data;
    }

    /// <summary>One PUNCH line; Number is its 1-based position among the punches.</summary>
    internal sealed class DevicePunch
    {
        public int Number;
        public string EnrollNumber;
        public DateTime Time;
        public int VerifyMode;
        public int InOutMode;
        public int WorkCode;
    }

    /// <summary>The text file of one device address.</summary>
    internal sealed class DeviceFile
    {
        public const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
        private static readonly object FileLock = new object();

        public readonly string Path;
        public readonly List<DeviceUser> Users = new List<DeviceUser>();
        public readonly List<DeviceTemplate> Templates = new List<DeviceTemplate>();
        public readonly List<DevicePunch> Punches = new List<DevicePunch>();
        private readonly Dictionary<string, string> Options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private DeviceFile(string path)
        {
            Path = path;
        }

        /// <summary>The folder from the "DeviceStandInFolder" setting (default "devices" under the program folder).</summary>
        public static string Folder
        {
            get
            {
                string folder = ConfigurationManager.AppSettings["DeviceStandInFolder"];
                if (string.IsNullOrWhiteSpace(folder))
                    folder = "devices";
                return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder.Trim());
            }
        }

        /// <summary>The file of a device address; it need not exist.</summary>
        public static string PathOf(string address, int port)
        {
            return System.IO.Path.Combine(Folder, (address ?? "").Trim() + "_" + port + ".txt");
        }

        /// <summary>Reads the file of a device address as it is now; null when there is none (device unreachable).</summary>
        public static DeviceFile Load(string path)
        {
            lock (FileLock)
            {
                if (!File.Exists(path))
                    return null;
                DeviceFile device = new DeviceFile(path);
                string[] lines = File.ReadAllLines(path, Encoding.UTF8);
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                        continue;
                    try
                    {
                        device.Parse(line);
                    }
                    catch (Exception ex)
                    {
                        throw new FormatException(path + " line " + (i + 1) + ": " + ex.Message, ex);
                    }
                }
                return device;
            }
        }

        private void Parse(string line)
        {
            string kind = line.Split('|')[0].Trim().ToUpperInvariant();
            string[] f;
            switch (kind)
            {
                case "OPT":
                    f = Fields(line, 3);
                    Options[f[1]] = f[2];
                    break;
                case "USER":
                    f = Fields(line, 7);
                    Users.Add(new DeviceUser
                    {
                        EnrollNumber = Required(f[1], "enroll number"),
                        Name = f[2],
                        Password = f[3],
                        Privilege = Number(f[4], 0),
                        Enabled = Number(f[5], 1) != 0,
                        CardNumber = f[6]
                    });
                    break;
                case "TMPL":
                    f = Fields(line, 5);
                    Templates.Add(new DeviceTemplate
                    {
                        EnrollNumber = Required(f[1], "enroll number"),
                        FingerIndex = Number(Required(f[2], "finger index"), 0),
                        Flag = Number(f[3], 1),
                        Data = Required(f[4], "template data")
                    });
                    break;
                case "PUNCH":
                    f = Fields(line, 6);
                    Punches.Add(new DevicePunch
                    {
                        Number = Punches.Count + 1,
                        EnrollNumber = Required(f[1], "enroll number"),
                        Time = DateTime.ParseExact(Required(f[2], "time"), TimeFormat, CultureInfo.InvariantCulture),
                        VerifyMode = Number(f[3], 0),
                        InOutMode = Number(f[4], 0),
                        WorkCode = Number(f[5], 0)
                    });
                    break;
                default:
                    throw new FormatException("unknown record \"" + kind + "\" (expected OPT, USER, TMPL or PUNCH)");
            }
        }

        /// <summary>Splits a line into exactly count fields; the last one keeps any further '|'.</summary>
        private static string[] Fields(string line, int count)
        {
            string[] parts = line.Split(new[] { '|' }, count);
            string[] fields = new string[count];
            for (int i = 0; i < count; i++)
                fields[i] = i < parts.Length ? parts[i].Trim() : "";
            return fields;
        }

        private static string Required(string value, string what)
        {
            if (value.Length == 0)
                throw new FormatException(what + " is missing");
            return value;
        }

        private static int Number(string value, int defaultValue)
        {
            return value.Length == 0 ? defaultValue : int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>An OPT value, or null when the file does not set it.</summary>
        public string Option(string name)
        {
            string value;
            return Options.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>An OPT value read as a number, or defaultValue.</summary>
        public int OptionNumber(string name, int defaultValue)
        {
            return Number(Option(name) ?? "", defaultValue);
        }

        /// <summary>An enroll number as the numeric SDK calls need it.</summary>
        public static int NumericEnroll(string enrollNumber)
        {
            int number;
            if (!int.TryParse(enrollNumber, NumberStyles.None, CultureInfo.InvariantCulture, out number))
                throw new FormatException("enroll number \"" + enrollNumber + "\" is not numeric; set OPT|TFT|1 (ZKTeco) or OPT|StringID|1 (FK) for string enroll numbers");
            return number;
        }

        /// <summary>Removes every PUNCH line from the file, keeping all other lines. False when the file is gone.</summary>
        public static bool ClearPunches(string path)
        {
            lock (FileLock)
            {
                if (!File.Exists(path))
                    return false;
                List<string> kept = new List<string>();
                foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    if (!string.Equals(line.Split('|')[0].Trim(), "PUNCH", StringComparison.OrdinalIgnoreCase))
                        kept.Add(line);
                }
                File.WriteAllLines(path, kept.ToArray(), new UTF8Encoding(false));
                return true;
            }
        }
    }
}
