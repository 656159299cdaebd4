// Plain stand-in for the Anviz device SDK wrapper TimeAttendance.AnvizNew, written from the data-collector service's
// calls; in the real SDK this is a P/Invoke file compiled into the program. It is compiled into the service as source
// together with DeviceFile.cs. No device is contacted: CKT_RegisterNet(sno, ip) opens the text file "<ip>_5010.txt"
// (5010 = the Anviz network port) in the folder named by appSettings "DeviceStandInFolder" (default "devices" under
// the program folder); no file means the device is unreachable. The punches are handed out as the SDK does: blocks
// of CLOCKINGRECORD in unmanaged memory whose address the caller copies from and frees with CKT_FreeMemory.
//
// File format (full description in DeviceFile.cs), one record per line, '#' starts a comment:
//   PUNCH|enroll|yyyy-MM-dd HH:mm:ss|verifyMode|inOutMode|workcode
//     enroll -> PersonID (numeric), inOutMode -> Stat (128 = in, 129 = out), workcode -> WorkType,
//     the punch's position in the file -> ID, the time as ANSI text "yyyy-MM-dd HH:mm:ss" -> Time
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using DeviceSdk;

namespace TimeAttendance
{
    public static class AnvizNew
    {
        public const int DevicePort = 5010;
        // Records handed out per CKT_GetClockingRecordProgress call.
        private const int RecordsPerBlock = 100;
        // Results of CKT_GetClockingRecordProgress: 0 = failed, 1 = last block, 2 = more blocks follow.
        private const int ProgressFailed = 0;
        private const int ProgressLastBlock = 1;
        private const int ProgressMoreBlocks = 2;

        /// <summary>One punch as the device hands it out.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CLOCKINGRECORD
        {
            public int ID;
            public int PersonID;
            public int Stat;
            public int WorkType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] Time;
        }

        /// <summary>Person record; only named by the service's memory-copy declarations, no field of it is read.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PERSONINFO
        {
        }

        /// <summary>Extended person record; only named by the service's memory-copy declarations, no field of it is read.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PERSONINFOEX
        {
        }

        /// <summary>The Windows SYSTEMTIME layout, filled by the service's GetLocalTime declaration.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SYSTEMTIME
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }

        private sealed class ReadRun
        {
            public List<DevicePunch> Punches;
            public int Next;
        }

        private sealed class Block
        {
            public IntPtr Address;
            public int Size;
            public bool Mapped;
        }

        private static readonly object Sync = new object();
        private static readonly Dictionary<int, string> Devices = new Dictionary<int, string>();
        private static readonly Dictionary<int, ReadRun> Runs = new Dictionary<int, ReadRun>();
        private static readonly Dictionary<int, Block> Blocks = new Dictionary<int, Block>();
        private static int lastRun;

        /// <summary>Registers the device at the address under number Sno: 1 when it answers (its file exists), else 0.</summary>
        public static int CKT_RegisterNet(int Sno, string Addr)
        {
            string path = DeviceFile.PathOf(Addr, DevicePort);
            if (DeviceFile.Load(path) == null)
                return 0;
            lock (Sync)
            {
                Devices[Sno] = path;
            }
            return 1;
        }

        /// <summary>Drops every registered device and unfinished read.</summary>
        public static void CKT_Disconnect()
        {
            lock (Sync)
            {
                Devices.Clear();
                Runs.Clear();
            }
        }

        private static string DevicePath(int Sno)
        {
            lock (Sync)
            {
                string path;
                return Devices.TryGetValue(Sno, out path) ? path : null;
            }
        }

        /// <summary>Starts reading all punches of device Sno; ppLongRun receives the read's handle. 1 on success, else 0.</summary>
        public static int CKT_GetClockingRecordEx(int Sno, ref int ppLongRun)
        {
            string path = DevicePath(Sno);
            DeviceFile device = path == null ? null : DeviceFile.Load(path);
            if (device == null)
                return 0;
            lock (Sync)
            {
                lastRun++;
                Runs[lastRun] = new ReadRun { Punches = device.Punches };
                ppLongRun = lastRun;
            }
            return 1;
        }

        /// <summary>
        /// Hands out the next block of the read pLongRun: pRecCount = all records of the read, pRetCount = records in
        /// this block, ppPersons = address of the block (0 when it is empty), to be freed with CKT_FreeMemory.
        /// Returns 2 while more blocks follow, 1 with the last block, 0 when the read is unknown or memory is short.
        /// </summary>
        public static int CKT_GetClockingRecordProgress(int pLongRun, ref int pRecCount, ref int pRetCount, ref int ppPersons)
        {
            ReadRun run;
            lock (Sync)
            {
                if (!Runs.TryGetValue(pLongRun, out run))
                    return ProgressFailed;
            }
            int count = Math.Min(RecordsPerBlock, run.Punches.Count - run.Next);
            CLOCKINGRECORD[] records = new CLOCKINGRECORD[count];
            for (int j = 0; j < count; j++)
            {
                DevicePunch punch = run.Punches[run.Next + j];
                records[j] = new CLOCKINGRECORD
                {
                    ID = punch.Number,
                    PersonID = DeviceFile.NumericEnroll(punch.EnrollNumber),
                    Stat = punch.InOutMode,
                    WorkType = punch.WorkCode,
                    Time = new byte[20]
                };
                Encoding.ASCII.GetBytes(punch.Time.ToString(DeviceFile.TimeFormat, CultureInfo.InvariantCulture), 0, 19, records[j].Time, 0);
            }
            int address = 0;
            if (count > 0)
            {
                int recordSize = Marshal.SizeOf(typeof(CLOCKINGRECORD));
                address = Allocate(recordSize * count);
                if (address == 0)
                {
                    lock (Sync)
                    {
                        Runs.Remove(pLongRun);
                    }
                    return ProgressFailed;
                }
                for (int j = 0; j < count; j++)
                    Marshal.StructureToPtr(records[j], new IntPtr((long)address + (long)j * recordSize), false);
                run.Next += count;
            }
            pRecCount = run.Punches.Count;
            pRetCount = count;
            ppPersons = address;
            if (run.Next < run.Punches.Count)
                return ProgressMoreBlocks;
            lock (Sync)
            {
                Runs.Remove(pLongRun);
            }
            return ProgressLastBlock;
        }

        /// <summary>Frees a block handed out by CKT_GetClockingRecordProgress; other addresses (0, already freed) are ignored.</summary>
        public static void CKT_FreeMemory(int memory)
        {
            Block block;
            lock (Sync)
            {
                if (!Blocks.TryGetValue(memory, out block))
                    return;
                Blocks.Remove(memory);
            }
            if (block.Mapped)
                munmap(block.Address, new UIntPtr((uint)block.Size));
            else
                Marshal.FreeHGlobal(block.Address);
        }

        /// <summary>Erases punches on device Sno; type 0 with count 0 (as the service calls it) erases them all. 1 on success.</summary>
        public static int CKT_ClearClockingRecord(int Sno, int type, int count)
        {
            string path = DevicePath(Sno);
            if (path == null || type != 0 || count != 0)
                return 0;
            return DeviceFile.ClearPunches(path) ? 1 : 0;
        }

        #region Block memory

        // The caller keeps a block's address in an int, as the 32-bit SDK hands it out. In a 32-bit process every
        // address fits; in a 64-bit process on Linux the block is mapped below 2 GB so that the int still reaches it.
        private const int ProtReadWrite = 0x3;
        private const int MapPrivateAnonymous = 0x22;

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

        [DllImport("libc", SetLastError = true)]
        private static extern int munmap(IntPtr addr, UIntPtr length);

        /// <summary>Unmanaged memory whose address fits an int, or 0 when none can be had.</summary>
        private static int Allocate(int size)
        {
            Block block = new Block { Size = size, Address = Marshal.AllocHGlobal(size) };
            if (IntPtr.Size != 4 && (long)block.Address + size > int.MaxValue)
            {
                Marshal.FreeHGlobal(block.Address);
                block.Address = IntPtr.Zero;
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    for (long hint = 0x10000000; hint < 0x70000000 && block.Address == IntPtr.Zero; hint += 0x1000000)
                    {
                        IntPtr mapped = mmap(new IntPtr(hint), new UIntPtr((uint)size), ProtReadWrite, MapPrivateAnonymous, -1, IntPtr.Zero);
                        if (mapped == new IntPtr(-1))
                            continue;
                        if ((long)mapped + size <= int.MaxValue)
                        {
                            block.Address = mapped;
                            block.Mapped = true;
                        }
                        else
                        {
                            munmap(mapped, new UIntPtr((uint)size));
                        }
                    }
                }
                if (block.Address == IntPtr.Zero)
                    return 0;
            }
            int address = block.Address.ToInt32();
            lock (Sync)
            {
                Blocks[address] = block;
            }
            return address;
        }

        #endregion
    }
}
