/*
 * Holds one live location sample of an employee: coordinates, speed, battery, odometer, activity
 * and capture time. is_moving and IsBatteryCharging are int flags, while BatteryLevel and odometer
 * are text.
 */
using System;

namespace ralroNor.ClassObj
{
    public class LiveEmployeeLocationData
    {
        public string ActionEvent { get; set; }
        public string ActivityType { get; set; }
        public string BatteryLevel { get; set; }
        public DateTime CaptureTimeStamp { get; set; }
        public int is_moving { get; set; }
        public int IsBatteryCharging { get; set; }
        public decimal lat { get; set; }
        public decimal lng { get; set; }
        public string odometer { get; set; }
        public decimal Speed { get; set; }
    }
}
