namespace SwAddin3Dwox
{
    /// <summary>
    /// One profile setting: its value and the range the page allows for it.
    /// </summary>
    public class ProfileData
    {
        public double value;
        public double min;
        public double max;
    }
}
