// Plain stand-in for the FK (Realand/Hysoon) device SDK wrapper FKAttendDLL, written from the data-collector
// service's calls; in the real SDK this is a P/Invoke file compiled into the program. It is compiled into the service
// as source together with DeviceFile.cs. No device is contacted: FK_ConnectNet(.., ip, port, ..) opens the text file
// "<ip>_<port>.txt" in the folder named by appSettings "DeviceStandInFolder" (default "devices" under the program
// folder); no file means the device is unreachable. FK_LoadGeneralLogData loads the file's punches and the
// FK_GetGeneralLogData* calls hand them out one by one.
//
// File format (full description in DeviceFile.cs), one record per line, '#' starts a comment:
//   OPT|StringID|1                                   logs carry string enroll numbers (default 0: numeric)
//   OPT|CommKey|n                                    network password (default 0 = none)
//   USER|enroll|name|password|privilege|enabled|card
//   PUNCH|enroll|yyyy-MM-dd HH:mm:ss|verifyMode|inOutMode|workcode
using System;
using System.Collections.Generic;
using DeviceSdk;

namespace TimeAttendance
{
    public static class FKAttendDLL
    {
        // Results of the calls: 1 = done / a record was read.
        private const int RunSuccess = 1;
        private const int RunNoMoreData = 0;
        private const int RunNotConnected = -1;
        private const int RunRefused = -2;

        // Status numbers of FK_GetDeviceStatus that the file can answer.
        private const int StatusUserCount = 2;
        private const int StatusAttLogCount = 6;

        private sealed class Connection
        {
            public string Path;
            public List<DevicePunch> LogBuffer;
            public int LogIndex;
        }

        private static readonly object Sync = new object();
        private static readonly Dictionary<int, Connection> Connections = new Dictionary<int, Connection>();

        /// <summary>
        /// Connects to the device at the address. Returns the handle the other calls take (the lowest free one, 1 for
        /// the first open connection), or a negative result when the device is unreachable or refuses the password.
        /// </summary>
        public static int FK_ConnectNet(int nMachineNo, string strIpAddress, int nNetPort, int nTimeOut, int nProtocolType, int nNetPassword, int nLicense)
        {
            string path = DeviceFile.PathOf(strIpAddress, nNetPort);
            DeviceFile device = DeviceFile.Load(path);
            if (device == null)
                return RunNotConnected;
            int deviceKey = device.OptionNumber("CommKey", 0);
            if (deviceKey != 0 && deviceKey != nNetPassword)
                return RunRefused;
            lock (Sync)
            {
                int handle = 1;
                while (Connections.ContainsKey(handle))
                    handle++;
                Connections[handle] = new Connection { Path = path };
                return handle;
            }
        }

        public static void FK_DisConnect(int nHandleIndex)
        {
            lock (Sync)
            {
                Connections.Remove(nHandleIndex);
            }
        }

        private static Connection Open(int nHandleIndex)
        {
            lock (Sync)
            {
                Connection connection;
                return Connections.TryGetValue(nHandleIndex, out connection) ? connection : null;
            }
        }

        /// <summary>Locks (0) or unlocks (1) the terminal; the file has no keypad, so this only needs a connection.</summary>
        public static int FK_EnableDevice(int nHandleIndex, int nEnableFlag)
        {
            return Open(nHandleIndex) != null ? RunSuccess : RunNotConnected;
        }

        public static int FK_GetDeviceStatus(int nHandleIndex, int nStatusIndex, ref int pnValue)
        {
            Connection connection = Open(nHandleIndex);
            DeviceFile device = connection == null ? null : DeviceFile.Load(connection.Path);
            if (device == null)
                return RunNotConnected;
            switch (nStatusIndex)
            {
                case StatusUserCount:
                    pnValue = device.Users.Count;
                    return RunSuccess;
                case StatusAttLogCount:
                    pnValue = device.Punches.Count;
                    return RunSuccess;
                default:
                    return RunNoMoreData;
            }
        }

        /// <summary>1 when the device's logs carry string enroll numbers (OPT|StringID|1), else 0.</summary>
        public static int FK_GetLogDataIsSupportStringID(int nHandleIndex)
        {
            Connection connection = Open(nHandleIndex);
            DeviceFile device = connection == null ? null : DeviceFile.Load(connection.Path);
            return device != null && device.OptionNumber("StringID", 0) == 1 ? 1 : 0;
        }

        /// <summary>Loads all punches of the device (nReadMark 0: all logs) for the FK_GetGeneralLogData* calls.</summary>
        public static int FK_LoadGeneralLogData(int nHandleIndex, int nReadMark)
        {
            Connection connection = Open(nHandleIndex);
            DeviceFile device = connection == null ? null : DeviceFile.Load(connection.Path);
            if (device == null)
                return RunNotConnected;
            connection.LogBuffer = device.Punches;
            connection.LogIndex = 0;
            return RunSuccess;
        }

        private static DevicePunch NextPunch(int nHandleIndex)
        {
            Connection connection = Open(nHandleIndex);
            if (connection == null || connection.LogBuffer == null || connection.LogIndex >= connection.LogBuffer.Count)
                return null;
            return connection.LogBuffer[connection.LogIndex++];
        }

        /// <summary>Next punch with a numeric enroll number; 1 while a record was read.</summary>
        public static int FK_GetGeneralLogData(int nHandleIndex, ref uint pnEnrollNumber, ref int pnVerifyMode, ref int pnInOutMode, ref DateTime pnDateTime)
        {
            DevicePunch punch = NextPunch(nHandleIndex);
            if (punch == null)
                return Open(nHandleIndex) != null ? RunNoMoreData : RunNotConnected;
            pnEnrollNumber = (uint)DeviceFile.NumericEnroll(punch.EnrollNumber);
            pnVerifyMode = punch.VerifyMode;
            pnInOutMode = punch.InOutMode;
            pnDateTime = punch.Time;
            return RunSuccess;
        }

        /// <summary>Next punch with a string enroll number and its work code; 1 while a record was read.</summary>
        public static int FK_GetGeneralLogData_StringID_Workcode(int nHandleIndex, ref string apnEnrollNumber, ref int pnVerifyMode, ref int pnInOutMode, ref DateTime pnDateTime, ref int pnWorkCode)
        {
            DevicePunch punch = NextPunch(nHandleIndex);
            if (punch == null)
                return Open(nHandleIndex) != null ? RunNoMoreData : RunNotConnected;
            apnEnrollNumber = punch.EnrollNumber;
            pnVerifyMode = punch.VerifyMode;
            pnInOutMode = punch.InOutMode;
            pnDateTime = punch.Time;
            pnWorkCode = punch.WorkCode;
            return RunSuccess;
        }
    }
}
