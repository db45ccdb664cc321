using System;

namespace Teltatro
{
    /// <summary>
    /// Keeps the smallest value passed to Check, boxed as it came (read it back with a cast).
    /// </summary>
    [Serializable]
    public class MinCheck
    {
        private IComparable Value = null;
        private int CheckCalls = 0;

        public void Check(IComparable NewValue)
        {
            if (Value == null || NewValue.CompareTo(Value) < 0) Value = NewValue;
            CheckCalls++;
        }

        /// <summary>
        /// The smallest value so far; null before the first Check.
        /// </summary>
        public object GetMinVal()
        {
            return Value;
        }

        /// <summary>
        /// Replaces the kept value, whether it is larger or smaller; it counts as a check.
        /// </summary>
        public void SetMinVal(IComparable NewValue)
        {
            Value = NewValue;
            CheckCalls++;
        }

        public int GetCheckCalls()
        {
            return CheckCalls;
        }
    }
}
