/*
 * Tests SphereTree's level counting, node lookup by level and number, and pruning of branches
 * without triangles. It also checks how the node sphere of a SphereTree, and the box of both quad
 * tree kinds, follow M once IsMoveObject is set. Full builds complete trees recursively, numbering
 * sphere centres in preorder through a shared ref counter.
 */
using System;
using System.Linq;
using Xunit;

namespace Teltatro.Tests
{
    public class TreeTests
    {
        static readonly JTriangle T = new JTriangle(new JPoint(0, 0, 0), new JPoint(1, 0, 0), new JPoint(0, 1, 0));

        /// <summary>A full tree of the given levels with Branches children a node, sphere centres x = 0, 1, 2, ...</summary>
        static SphereTree Full(int Levels, int Branches, ref int n)
        {
            // The root takes n, then each child subtree takes the next numbers in turn, so
            // Full(3,3) uses centres 0..12.
            var ST = new SphereTree { NodeSphere = new JSphere(new JPoint(n++, 0, 0), 1) };
            // At one level the node is a leaf and Children is left unset.
            if (Levels > 1)
            {
                ST.Children = new SphereTree[Branches];
                for (int i = 0; i < Branches; i++)
                    ST.Children[i] = Full(Levels - 1, Branches, ref n);
            }
            return ST;
        }

        [Fact]
        public void SphereTreeCountsItsLevelsAndFindsItsNodesByLevelAndNumber()
        {
            int n = 0;
            // One root, three children and nine grandchildren give 13 nodes.
            var Root = Full(3, 3, ref n);
            Assert.Equal(3, Root.GetLevels());
            Assert.Equal(3, Root.GetBranchDepth());
            Assert.Equal(0, Root.Children[0].Children[0].GetBranchDepth());

            var Level2 = Root.GetSphereTreesOfLevel(2);
            Assert.Equal(9, Level2.Count);
            // Node number k of a level: its digits in base BranchDepth pick the child, the first digit at the top.
            Assert.Same(Root.Children[1].Children[2], SphereTree.GetSphereTreeNode(Root, 2, 5, 3));
            // GetSphereTreesOfLevel lists the level in the same order as this numbering.
            for (int k = 0; k < 9; k++)
                Assert.Same(Level2[k], SphereTree.GetSphereTreeNode(Root, 2, k, 3));
            Assert.Same(Root, SphereTree.GetSphereTreeNode(Root, 0, 0, 3));
        }

        [Fact]
        public void RemoveFalseEndLeavesDropsBranchesWithoutTriangles()
        {
            int n = 0;
            // Two branches over three levels give seven nodes and four leaves.
            var Root = Full(3, 2, ref n);
            Root.Children[0].Children[1].Triangles.Add(T);       // one leaf with a triangle
            Root.Children[1].Triangles.Add(T);                   // an inner node with a triangle, its leaves empty
            Root.RemoveFalseEndLeaves();

            // Root.Children[0] keeps only its leaf with the triangle. Root.Children[1] stays
            // because it holds a triangle itself, but loses both empty leaves.
            Assert.Equal(2, Root.Children.Length);
            Assert.Single(Root.Children[0].Children);
            Assert.Single(Root.Children[0].Children[0].Triangles);
            Assert.Empty(Root.Children[1].Children);

            int m = 0;
            var Empty = Full(3, 2, ref m);
            Empty.RemoveFalseEndLeaves();
            // With no triangles anywhere, the root's children are all removed, leaving an empty
            // array rather than null.
            Assert.Empty(Empty.Children);
        }

        [Fact]
        public void NodeSphereOfAMovingTreeFollowsM()
        {
            var ST = new SphereTree { NodeSphere = new JSphere(new JPoint(1, 0, 0), 2) };
            ST.IsMoveObject = true;
            // A 90° turn about z takes (1,0,0) to (0,1,0), and the translation then gives
            // (10,21,30). The radius stays 2.
            ST.M = JMatrix44.RotationRightHandDEG(new Vector3(0, 0, 90)) * JMatrix44.Translation3D(new Vector3(10, 20, 30));
            var S = ST.NodeSphere;
            Assert.Equal(10, S.Pm.x, 4);
            Assert.Equal(21, S.Pm.y, 4);
            Assert.Equal(30, S.Pm.z, 4);
            Assert.Equal(2, S.r);

            // A new M moves the sphere from where it was made, not from the last place.
            ST.M = JMatrix44.Translation3D(new Vector3(0, 0, 5));
            // The new M is applied to the original centre (1,0,0), which gives (1,0,5) and not
            // (10,21,35).
            Assert.Equal(new JPoint(1, 0, 5), ST.NodeSphere.Pm);
            Assert.Equal(1, ST.GetLevels());
            // A sphere with an infinite y is refused and not kept.
            Assert.ThrowsAny<Exception>(() => ST.NodeSphere = new JSphere(new JPoint(0, float.PositiveInfinity, 0), 1));
            // The refused sphere leaves the previous one in place.
            Assert.Equal(new JPoint(1, 0, 5), ST.NodeSphere.Pm);
        }

        [Fact]
        public void BoxOfAMovingQuadTreeNodeFollowsM()
        {
            // Corners (0,0,0) and (2,2,2) with a zero translation put the centre PM at (1,1,1).
            var Q = new SOcQuadTree { Box = new JBox(new JPoint(0, 0, 0), new JPoint(2, 2, 2), JMatrix44.Translation3D(new Vector3())) };
            var dQ = new dSOcQuadTree { Box = new JdBox(new JdPoint(0, 0, 0), new JdPoint(2, 2, 2), JdMatrix44.Translation3D(new dVector3())) };
            Assert.Equal(new JPoint(1, 1, 1), Q.Box.PM);
            Assert.Equal(new JdPoint(1, 1, 1), dQ.Box.PM);

            Q.IsMoveObject = dQ.IsMoveObject = true;
            Q.M = JMatrix44.Translation3D(new Vector3(10, 0, 0));
            dQ.M = JdMatrix44.Translation3D(new dVector3(10, 0, 0));
            Assert.Equal(new JPoint(11, 1, 1), Q.Box.PM);
            Assert.Equal(new JdPoint(11, 1, 1), dQ.Box.PM);
            // Shifted by 10 in x, the far corner is (12,2,2) and the near corner is (10,0,0).
            Assert.Equal(new JPoint(12, 2, 2), Q.Box.GetEdgePoints().OrderBy(p => p.x + p.y + p.z).Last());
            Assert.Equal(new JdPoint(10, 0, 0), dQ.Box.GetEdgePoints().OrderBy(p => p.x + p.y + p.z).First());
        }
    }
}
