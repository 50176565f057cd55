namespace System
{
    /// <summary>
    /// The float maths the shapes call, which net48 lacks.
    /// </summary>
    internal static class MathF
    {
        public static float Pow(float x, float y)
        {
            return (float)Math.Pow(x, y);
        }

        public static float Sqrt(float x)
        {
            return (float)Math.Sqrt(x);
        }
    }
}
