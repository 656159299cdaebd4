/*
 * Ticket header with title, customer id, raised-on value and status, the last two held as strings.
 */
namespace TorroTec.Models
{
    public class Ticket
    {
        public int TicketId { get; set; }        
        public string TicketTitle { get; set; }
        public string CustomerId { get; set; }
        public string TicketRaisedOn { get; set; }
        public string Status { get; set; }
    }
}
