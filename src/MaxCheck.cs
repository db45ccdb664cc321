using System;

namespace Teltatro
{
    /// <summary>
    /// Keeps the largest value passed to Check, boxed as it came (read it back with a cast).
    /// </summary>
    [Serializable]
    public class MaxCheck
    {
        private IComparable Value = null;
        private int CheckCalls = 0;

        public void Check(IComparable NewValue)
        {
            if (Value == null || NewValue.CompareTo(Value) > 0) Value = NewValue;
            CheckCalls++;
        }

        /// <summary>
        /// The largest value so far; null before the first Check.
        /// </summary>
        public object GetMaxVal()
        {
            return Value;
        }

        /// <summary>
        /// Replaces the kept value, whether it is larger or smaller; it counts as a check.
        /// </summary>
        public void SetMaxVal(IComparable NewValue)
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
