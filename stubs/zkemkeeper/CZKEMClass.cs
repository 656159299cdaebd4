// Plain stand-in for the ZKTeco device SDK (zkemkeeper COM class CZKEMClass), written from the data-collector
// service's calls: the members it calls, with the SDK's ref/out forms. No device is contacted. Connect_Net(ip, port)
// opens the text file of that address, "<ip>_<port>.txt" in the folder named by appSettings "DeviceStandInFolder"
// (default "devices" under the program folder); no file means the device is unreachable. The Read* calls load the
// file's records into the SDK buffer and the Get* calls hand them out one by one; ClearGLog removes the punches
// from the file.
//
// File format (full description in stubs/DeviceSdk/DeviceFile.cs), one record per line, '#' starts a comment:
//   OPT|name|value                                   TFT (1 = string enroll numbers), ~ZKFPVersion, FirmwareVersion,
//                                                    CommKey (0 = none)
//   USER|enroll|name|password|privilege|enabled|card
//   TMPL|enroll|finger|flag|data
//   PUNCH|enroll|yyyy-MM-dd HH:mm:ss|verifyMode|inOutMode|workcode
using System.Collections.Generic;
using DeviceSdk;

namespace zkemkeeper
{
    public class CZKEMClass
    {
        // Status numbers of GetDeviceStatus that the file can answer.
        private const int StatusUserCount = 2;
        private const int StatusFingerprintCount = 3;
        private const int StatusAttLogCount = 6;

        private int commPassword;
        private string devicePath;

        private List<DevicePunch> logBuffer;
        private int logIndex;
        private List<DeviceUser> userBuffer;
        private int userIndex;
        private DeviceUser currentUser;
        private List<DeviceTemplate> templateBuffer;

        /// <summary>The password sent with the next Connect_Net.</summary>
        public bool SetCommPassword(int CommKey)
        {
            commPassword = CommKey;
            return true;
        }

        /// <summary>Connects to the device at the address: true when its file exists and its comm key (if any) matches.</summary>
        public bool Connect_Net(string IPAdd, int Port)
        {
            Disconnect();
            string path = DeviceFile.PathOf(IPAdd, Port);
            DeviceFile device = DeviceFile.Load(path);
            if (device == null)
                return false;
            int deviceKey = device.OptionNumber("CommKey", 0);
            if (deviceKey != 0 && deviceKey != commPassword)
                return false;
            devicePath = path;
            return true;
        }

        public void Disconnect()
        {
            devicePath = null;
            logBuffer = null;
            userBuffer = null;
            templateBuffer = null;
            currentUser = null;
        }

        /// <summary>The device file as it is now; null when not connected or the file is gone.</summary>
        private DeviceFile Device()
        {
            return devicePath == null ? null : DeviceFile.Load(devicePath);
        }

        /// <summary>Locks or unlocks the terminal's keypad; the file has no keypad, so this only needs a connection.</summary>
        public bool EnableDevice(int dwMachineNumber, bool bFlag)
        {
            return devicePath != null;
        }

        public bool RefreshData(int dwMachineNumber)
        {
            return Device() != null;
        }

        public bool IsTFTMachine(int dwMachineNumber)
        {
            DeviceFile device = Device();
            return device != null && device.OptionNumber("TFT", 0) == 1;
        }

        public bool GetSysOption(int dwMachineNumber, string Option, out string Value)
        {
            DeviceFile device = Device();
            Value = device == null ? null : device.Option(Option);
            if (Value == null)
            {
                Value = "";
                return false;
            }
            return true;
        }

        public bool GetFirmwareVersion(int dwMachineNumber, ref string strVersion)
        {
            DeviceFile device = Device();
            string version = device == null ? null : device.Option("FirmwareVersion");
            if (string.IsNullOrEmpty(version))
                return false;
            strVersion = version;
            return true;
        }

        public bool GetDeviceStatus(int dwMachineNumber, int dwStatus, ref int dwValue)
        {
            DeviceFile device = Device();
            if (device == null)
                return false;
            switch (dwStatus)
            {
                case StatusUserCount:
                    dwValue = device.Users.Count;
                    return true;
                case StatusFingerprintCount:
                    dwValue = device.Templates.Count;
                    return true;
                case StatusAttLogCount:
                    dwValue = device.Punches.Count;
                    return true;
                default:
                    return false;
            }
        }

        #region Attendance logs

        /// <summary>Loads all punches of the device into the buffer read by SSR_GetGeneralLogData / GetGeneralExtLogData.</summary>
        public bool ReadAllGLogData(int dwMachineNumber)
        {
            DeviceFile device = Device();
            if (device == null)
                return false;
            logBuffer = device.Punches;
            logIndex = 0;
            return true;
        }

        private DevicePunch NextPunch()
        {
            if (logBuffer == null || logIndex >= logBuffer.Count)
                return null;
            return logBuffer[logIndex++];
        }

        /// <summary>The fields of a punch in the SDK's form, as both log calls hand them out.</summary>
        private static void ReadPunch(DevicePunch punch, out int dwVerifyMode, out int dwInOutMode, out int dwYear, out int dwMonth, out int dwDay, out int dwHour, out int dwMinute, out int dwSecond, out int dwWorkCode)
        {
            dwVerifyMode = punch.VerifyMode;
            dwInOutMode = punch.InOutMode;
            dwYear = punch.Time.Year;
            dwMonth = punch.Time.Month;
            dwDay = punch.Time.Day;
            dwHour = punch.Time.Hour;
            dwMinute = punch.Time.Minute;
            dwSecond = punch.Time.Second;
            dwWorkCode = punch.WorkCode;
        }

        /// <summary>Next punch with a string enroll number (TFT devices); false when the buffer is exhausted.</summary>
        public bool SSR_GetGeneralLogData(int dwMachineNumber, out string dwEnrollNumber, out int dwVerifyMode, out int dwInOutMode, out int dwYear, out int dwMonth, out int dwDay, out int dwHour, out int dwMinute, out int dwSecond, ref int dwWorkCode)
        {
            DevicePunch punch = NextPunch();
            if (punch == null)
            {
                dwEnrollNumber = "";
                dwVerifyMode = dwInOutMode = dwYear = dwMonth = dwDay = dwHour = dwMinute = dwSecond = 0;
                return false;
            }
            dwEnrollNumber = punch.EnrollNumber;
            ReadPunch(punch, out dwVerifyMode, out dwInOutMode, out dwYear, out dwMonth, out dwDay, out dwHour, out dwMinute, out dwSecond, out dwWorkCode);
            return true;
        }

        /// <summary>Next punch with a numeric enroll number (older devices); false when the buffer is exhausted.</summary>
        public bool GetGeneralExtLogData(int dwMachineNumber, ref int dwEnrollNumber, ref int dwVerifyMode, ref int dwInOutMode, ref int dwYear, ref int dwMonth, ref int dwDay, ref int dwHour, ref int dwMinute, ref int dwSecond, ref int dwWorkCode, ref int dwReserved)
        {
            DevicePunch punch = NextPunch();
            if (punch == null)
                return false;
            dwEnrollNumber = DeviceFile.NumericEnroll(punch.EnrollNumber);
            ReadPunch(punch, out dwVerifyMode, out dwInOutMode, out dwYear, out dwMonth, out dwDay, out dwHour, out dwMinute, out dwSecond, out dwWorkCode);
            return true;
        }

        /// <summary>Erases all punches on the device (removes the PUNCH lines from its file).</summary>
        public bool ClearGLog(int dwMachineNumber)
        {
            if (devicePath == null)
                return false;
            logBuffer = null;
            return DeviceFile.ClearPunches(devicePath);
        }

        #endregion

        #region Users and templates

        /// <summary>Loads all users of the device into the buffer read by SSR_GetAllUserInfo / GetAllUserInfo.</summary>
        public bool ReadAllUserID(int dwMachineNumber)
        {
            DeviceFile device = Device();
            if (device == null)
                return false;
            userBuffer = device.Users;
            userIndex = 0;
            currentUser = null;
            return true;
        }

        /// <summary>Loads all fingerprint templates of the device into the buffer read by the *TmpStr calls.</summary>
        public bool ReadAllTemplate(int dwMachineNumber)
        {
            DeviceFile device = Device();
            if (device == null)
                return false;
            templateBuffer = device.Templates;
            return true;
        }

        private DeviceUser NextUser()
        {
            currentUser = userBuffer != null && userIndex < userBuffer.Count ? userBuffer[userIndex++] : null;
            return currentUser;
        }

        /// <summary>Next user with a string enroll number (TFT devices); false when the buffer is exhausted.</summary>
        public bool SSR_GetAllUserInfo(int dwMachineNumber, out string dwEnrollNumber, out string Name, out string Password, out int Privilege, out bool Enabled)
        {
            DeviceUser user = NextUser();
            if (user == null)
            {
                dwEnrollNumber = Name = Password = "";
                Privilege = 0;
                Enabled = false;
                return false;
            }
            dwEnrollNumber = user.EnrollNumber;
            Name = user.Name;
            Password = user.Password;
            Privilege = user.Privilege;
            Enabled = user.Enabled;
            return true;
        }

        /// <summary>Next user with a numeric enroll number (older devices); false when the buffer is exhausted.</summary>
        public bool GetAllUserInfo(int dwMachineNumber, ref int dwEnrollNumber, ref string Name, ref string Password, ref int Privilege, ref bool Enabled)
        {
            DeviceUser user = NextUser();
            if (user == null)
                return false;
            dwEnrollNumber = DeviceFile.NumericEnroll(user.EnrollNumber);
            Name = user.Name;
            Password = user.Password;
            Privilege = user.Privilege;
            Enabled = user.Enabled;
            return true;
        }

        /// <summary>Card number of the user last returned by SSR_GetAllUserInfo / GetAllUserInfo (empty when none).</summary>
        public bool GetStrCardNumber(out string ACardNumber)
        {
            if (currentUser == null)
            {
                ACardNumber = "";
                return false;
            }
            ACardNumber = currentUser.CardNumber;
            return true;
        }

        private DeviceTemplate FindTemplate(string enrollNumber, int fingerIndex)
        {
            if (templateBuffer == null)
                return null;
            return templateBuffer.Find(t => t.EnrollNumber == enrollNumber && t.FingerIndex == fingerIndex);
        }

        public bool GetUserTmpStr(int dwMachineNumber, int dwEnrollNumber, int dwFingerIndex, ref string TmpData, ref int TmpLength)
        {
            DeviceTemplate template = templateBuffer == null ? null
                : templateBuffer.Find(t => t.FingerIndex == dwFingerIndex && DeviceFile.NumericEnroll(t.EnrollNumber) == dwEnrollNumber);
            if (template == null)
                return false;
            TmpData = template.Data;
            TmpLength = template.Data.Length;
            return true;
        }

        public bool SSR_GetUserTmpStr(int dwMachineNumber, string dwEnrollNumber, int dwFingerIndex, out string TmpData, out int TmpLength)
        {
            DeviceTemplate template = FindTemplate(dwEnrollNumber, dwFingerIndex);
            TmpData = template == null ? "" : template.Data;
            TmpLength = TmpData.Length;
            return template != null;
        }

        public bool GetUserTmpExStr(int dwMachineNumber, string dwEnrollNumber, int dwFingerIndex, out int Flag, out string TmpData, out int TmpLength)
        {
            DeviceTemplate template = FindTemplate(dwEnrollNumber, dwFingerIndex);
            Flag = template == null ? 0 : template.Flag;
            TmpData = template == null ? "" : template.Data;
            TmpLength = TmpData.Length;
            return template != null;
        }

        #endregion
    }
}
