/*
 * Holds device download settings: the checked device ids as one string, an int interval and four
 * int switches rather than bools.
 */
namespace ralroNor.ClassObj
{
    public class DeviceSettings
    {
        public string CheckedDeviceIds { get; set; }
        public int DownloadInterval { get; set; }
        public int IsAutoClearLogs { get; set; }
        public int IsAutoDownLoading { get; set; }
        public int IsDownLoadingFromBegining { get; set; }
        public int IsParallelDatabaseDownload { get; set; }
    }
}
