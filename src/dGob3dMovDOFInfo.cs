/*
 * Serializable descriptions of degrees of freedom, each with a Name: a translation between two
 * points, a path, an axis rotation and a named rotation, each keeping a current state. Their
 * ToString methods build multi-line text of name, type and range.
 */
using System;
using System.Linq;

namespace Teltatro
{
    [Serializable]
    public class dDOFInfo
    {
        public string Name;
    }
    [Serializable]
    public class dDOFInfoTranslation : dDOFInfo
    {
        public JdPoint P1;
        public JdPoint P2;

        /// <summary>
        /// Not part of the ToString text; only the rotation variant keeps its state as a bool.
        /// </summary>
        public double CurrentState = 0;

        public override string ToString()
        {
            string text = Name + Environment.NewLine;
            text += "Type: Translation" + Environment.NewLine;
            // A translation named Door gives "Door", "Type: Translation" and "P1->P2" on three
            // lines.
            text += P1.ToString() + "->" + P2.ToString();
            
            return text;
        }
    }
    [Serializable]
    public class dDOFInfoPath : dDOFInfo
    {
      
        public bool Cyclic;
        public JPath Path;
        public double CurrentState = 0;

        /// <summary>
        /// Lists the name, the type and the Cyclic flag; the path itself is not written.
        /// </summary>
        public override string ToString()
        {
            string text = Name + Environment.NewLine;
            text += "Type: Path" + Environment.NewLine;
            text += "Cyclic: "+Cyclic.ToString() + Environment.NewLine;
            
            return text;
        }

    }

    [Serializable]
    public class dDOFInfoAxisRotation : dDOFInfo
    {
        public bool Cyclic;
        public double from;
        public double to;

        public double CurrentState = 0;
        public JdCircle Circle;
        public dVector3 Axis;
        public JdPoint[] Pos;
        public double[] aas;
        public override string ToString()
        {
            string text = Name + Environment.NewLine;
            text += "Type: AxisRotation" + Environment.NewLine;
            // double.ToString uses the current culture, so 0.5 may print as 0,5.
            text += from.ToString() + "->" + to.ToString();
            
            return text;
        }
    }

    [Serializable]
    public class dDOFInfoRotation : dDOFInfo
    {
        public string Which;
        public double from;
        public double to;
        public bool Cyclic;

        public bool CurrentState = false;

        public override string ToString()
        {
            string text = Name + Environment.NewLine;
            text +=  "Type: Rotation" + Environment.NewLine;
            text += Which + Environment.NewLine;
            text += from.ToString() + "->" + to.ToString();
            
            return text;
        }
    }


}
