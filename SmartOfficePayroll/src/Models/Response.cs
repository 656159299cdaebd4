namespace SmartOfficePayroll.Models
{
    /// <summary>
    /// Answer of a JSON action: whether it succeeded and the message shown to the user
    /// (the same Success/Message pair the other actions answer with).
    /// </summary>
    public class Response<TSuccess, TMessage>
    {
        public Response(TSuccess success, TMessage message)
        {
            Success = success;
            Message = message;
        }

        public TSuccess Success { get; set; }
        public TMessage Message { get; set; }
    }
}
