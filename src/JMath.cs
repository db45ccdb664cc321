using System;

namespace Teltatro
{
    /// <summary>
    /// Small numeric helpers.
    /// </summary>
    public class JMath
    {
        public static bool IsEven(int Value)
        {
            return Value % 2 == 0;
        }

        /// <summary>
        /// The smallest power of two that is not below Value: 200 gives 256, 256 gives 256.
        /// </summary>
        public static int next_2_pot(int Value)
        {
            int Pot = 1;
            while (Pot < Value) Pot *= 2;
            return Pot;
        }

        public static bool FloatEqual(float a, float b)
        {
            return Math.Abs(a - b) < 1e-5f;
        }

        public static bool DoubleEqual(double a, double b)
        {
            return Math.Abs(a - b) < 1e-10;
        }
    }
}
