/*
 * Bounding hierarchies over triangle lists. Two box-node structs, one in floats and one in
 * doubles, and the SphereTree class keep their bounds untransformed and, when IsMoveObject is set,
 * return them moved by the node's matrix M on each read. SphereTree also walks its children: it
 * counts levels, finds a node by branch number, collects all nodes at one depth and prunes
 * childless nodes without triangles.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Teltatro
{
    [Serializable]
    public struct SOcQuadTree
    {
        public bool IsLeave;
        public bool IsMoveObject;
        public JMatrix44 M;
        public SOcQuadTree[] Nodes;
        private JBox _Box;
        public List<JTriangle> Triangles;
        public JBox Box
        {
            // A moving node builds a new box from the two stored corners and M on every read.
            get
            {
                if (IsMoveObject)
                {
                    return new JBox(_Box.m_Pldf, _Box.m_Prub, M);
                }
                else
                {
                    return _Box;
                }
            }
            set
            {
                _Box = value;
            }
        }
    }

    [Serializable]
    public struct dSOcQuadTree
    {
        public bool IsLeave;
        public bool IsMoveObject;
        public JdMatrix44 M;
        public dSOcQuadTree[] Nodes;
        private JdBox _Box;
        public List<JdTriangle> Triangles;
        public JdBox Box
        {
            get
            {
                if (IsMoveObject)
                {
                    return new JdBox(_Box.m_Pldf, _Box.m_Prub, M);
                }
                else
                {
                    return _Box;
                }
            }
            set
            {
                _Box = value;
            }
        }
    }

    [Serializable]
    public class SphereTree
    {

        private bool _IsLeave = false;
        public bool IsLeave
        {
            // A null Children array counts as a leaf whatever was stored; with Children set, even
            // to an empty array, the stored flag decides.
            get
            {
                if (Children == null)
                    return true;
                else
                    return _IsLeave;

            }
            set
            {
                _IsLeave = value;
            }
        }
        public bool IsMoveObject = false;

        private JSphere _NodeSphere = null;
        public JSphere NodeSphere
        {
            // A moving node returns a new sphere with the centre transformed by M and the radius
            // unchanged; any exception, such as one from an unset sphere, yields null instead.
            get
            {
                if (IsMoveObject)
                {
                    try
                    {
                        JPoint PosNews = JPoint.TransformPoint(_NodeSphere.Pm, M);
                        return new JSphere(PosNews, _NodeSphere.r);
                    }
                    catch (Exception)
                    {
                        return null;
                    }

                }
                else
                {
                    return _NodeSphere;
                }
            }
            set
            {
                // Rejects a centre with infinite y; a null value throws NullReferenceException on
                // this check.
                if (float.IsInfinity(value.Pm.y)) throw new Exception("buh");
                _NodeSphere = value;
            }
        }
        /// <summary>
        /// Writes the stored centre directly, skipping the setter's infinity check; a moving node
        /// still has M applied on top when it is read.
        /// </summary>
        public void SetNodeSpherePosition(JPoint PosNew)
        {

            _NodeSphere.Pm = PosNew;
        }
        public JMatrix44 M;
        public SphereTree[] Children;
        public List<JTriangle> Triangles = new List<JTriangle>();

        /// <summary>
        /// The number of direct children, not the depth; 0 when Children is null.
        /// </summary>
        public int GetBranchDepth()
        {
            if (this.Children != null)
                return this.Children.Length;
            else
                return 0;
        }

        /// <summary>
        /// Counts nodes down the first-child chain while NodeSphere is non-null: a root whose first
        /// child has a leaf as its first child gives 3, and a root without a sphere gives 0.
        /// </summary>
        public int GetLevels()
        {
            int count = 0;
            GetLevels2(ref count);
            return count;
        }

        private void GetLevels2(ref int count)
        {
            if (this.NodeSphere != null)
            {
                count = count + 1;
                if (this.Children != null)
                    if (this.Children.Length > 0)
                    {
                        this.Children[0].GetLevels2(ref count);
                    }
            }
        }

        /// <summary>
        /// Reads BranchNumber as Level digits in base BranchDepth, most significant first, with
        /// each digit a child index. Level 2, BranchNumber 5, BranchDepth 3: Ord is [2,1] and Path
        /// is [1,2], so the result is Root.Children[1].Children[2]. Level 0 returns Root, and
        /// digits beyond Level are dropped.
        /// </summary>
        public static SphereTree GetSphereTreeNode(SphereTree Root, int Level, int BranchNumber, int BranchDepth)
        {
            List<int> Ord = new List<int>();
            int Rest = BranchNumber;
            int i;
            for (i = 0; i < Level; i++)
            {
                Ord.Add(Rest % BranchDepth);
                Rest = Rest / BranchDepth;
            }
            List<int> Path = new List<int>();
            for (i = Level - 1; i >= 0; i--)
            {
                Path.Add(Ord[i]);
            }

            SphereTree Tree = Root;
            foreach (int o in Path)
            {
                i = o;
                Tree = Tree.Children[i];
            }
            return Tree;
        }

        /// <summary>
        /// Level 0 returns just this node; nodes are collected depth-first, left to right, and
        /// branches that end above the level add nothing.
        /// </summary>
        public List<SphereTree> GetSphereTreesOfLevel(int Level)
        {
            List<SphereTree> List = new List<SphereTree>();
            this.GetSphereTreesOfLevel2(ref List, Level, 0);
            return List;
        }

        private void GetSphereTreesOfLevel2(ref List<SphereTree> List, int Level, int CurrentLevel)
        {
            if (Level == CurrentLevel)
            {
                List.Add(this);
            }
            else
            {
                if (this.Children != null)
                {
                    foreach (SphereTree ST in this.Children)
                    {
                        ST.GetSphereTreesOfLevel2(ref List, Level, CurrentLevel + 1);
                    }
                }
            }
        }


        public void RemoveFalseEndLeaves()
        {
            this.RemoveFalseEndLeaves2(this, 1, 0);
        }

        /// <summary>
        /// Children are pruned before the node is judged, so a node whose children are all removed
        /// counts as childless. The root is kept whatever happens, because its result is ignored.
        /// </summary>
        private bool RemoveFalseEndLeaves2(SphereTree ST, int Level, int MaxLevel)
        {
            List<SphereTree> NewChildren = new List<SphereTree>();
            if (ST.Children != null)
            {
                foreach (SphereTree child in ST.Children)
                {
                    bool AllowChild = RemoveFalseEndLeaves2(child,Level + 1,MaxLevel);
                    if (AllowChild)
                        NewChildren.Add(child);
                }
                // Leaves an empty array rather than null, so IsLeave afterwards returns the stored
                // flag.
                ST.Children = NewChildren.ToArray();
            }

            if (ST.Children == null || ST.Children.Length==0)
            {
                if (ST.Triangles.Count == 0)
                    return false;
            }
            
            return true;
        }

    }

}
