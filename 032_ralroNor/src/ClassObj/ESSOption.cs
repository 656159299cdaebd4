namespace ralroNor.ClassObj
{
    /// <summary>
    /// This Class used for Employee Self Service screen visibility options
    /// </summary>
    class ESSOption
    {
        public string ScreenName { get; }
        public bool IsVisible { get; }
        public bool IsVisibleMobile { get; }
    }

}
