namespace ralroNor.ClassObj
{
    /// <summary>
    /// This Class used for Employee Self Service screen visibility options
    /// </summary>
    class ESSOption
    {
        public string ScreenName { get; set; }
        public bool IsVisible { get; set; }
        public bool IsVisibleMobile { get; set; }
    }

}
