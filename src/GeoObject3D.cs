using System;
using MathLibrary;

namespace Teltatro
{
    [Serializable]
    public class M2Node
    {
        public M2Node[] YAxis;

        public JStrongArrayG<GeoObject3D> Objects = new JStrongArrayG<GeoObject3D>();

        public M2Node()
        {

        }
    }

    [Serializable]
    public class M2Info
    {
        public int POrN;
        public int Idx1;
        public int Idx2;
        public long Idx3;

        public M2Info(int PorN, int Idx1, int Idx2, long Idx3)
        {
            this.POrN = PorN;
            this.Idx1 = Idx1;
            this.Idx2 = Idx2;
            this.Idx3 = Idx3;
        }

        public override string ToString()
        {
            return "[" + Idx1 + "," + Idx2 + "]";
        }
    }
}
