/*
 * Holds one named time window as a plain record: an id, a status id, long and short names, and a
 * begin and end time. Its properties just read and write their backing fields.
 */
namespace ralroNor.ClassObj
{
    public class CaanteenTiming
    {
        private int _CanteemTimingId;
        private int _StatusId ;
        private string _CanteenTimingName;
        private string _CanteenTimingShortName;
        /// <summary>
        /// BeginTime and EndTime are strings with no default, so they stay null until set. Nothing
        /// here checks their format or that the end comes after the begin.
        /// </summary>
        private string _BeginTime ;
        private string _EndTime;
        
        public int CanteemTimingId
        {
            get { return _CanteemTimingId; }
            set { _CanteemTimingId = value; }
        }
        public int StatusId
        {
            get { return _StatusId; }
            set { _StatusId = value; }
        }
        public string CanteenTimingName
        {
            get { return _CanteenTimingName; }
            set { _CanteenTimingName = value; }
        }
        public string CanteenTimingShortName
        {
            get { return _CanteenTimingShortName; }
            set { _CanteenTimingShortName = value; }
        }
        public string BeginTime
        {
            get { return _BeginTime; }
            set { _BeginTime = value; }
        }
        public string EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }
      

    }
}
