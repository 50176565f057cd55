namespace UniLib.Common
{
    public static class AConvert
    {
        /// <summary>
        /// The number in the text, or 0 for text that is no number.
        /// </summary>
        public static double ToDouble(this string text)
        {
            return double.TryParse(text, out double value) ? value : 0;
        }
    }
}
