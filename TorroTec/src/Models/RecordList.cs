/*
 * Pairs a value string with a text string and does nothing else.
 */
namespace TorroTec.Models
{
    public class RecordList
    {
        public string value { get; set; }
        public string text { get; set; }

    }
}
