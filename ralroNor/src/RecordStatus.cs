namespace ralroNor
{
    /// <summary>
    /// Values of the RecordStatus column: 1 marks a live row, as in the "RecordStatus=1" filters
    /// throughout the queries.
    /// </summary>
    public enum RecordStatus
    {
        Active = 1
    }
}
