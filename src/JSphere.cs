using System;

namespace Teltatro
{
    /// <summary>
    /// A sphere with the centre Pm and the radius r.
    /// </summary>
    [Serializable]
    public class JSphere
    {
        public JPoint Pm;
        public float r;

        public JSphere(JPoint Pm, float r)
        {
            this.Pm = Pm;
            this.r = r;
        }
    }
}
