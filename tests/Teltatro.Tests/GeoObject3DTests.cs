/*
 * Checks the float and double scene-graph objects: how nested transforms place the vertices of
 * children, grandchildren and phases; how vertex labels are built and replaced; and how setting
 * Color reaches the vertices in the buffer. The tests build objects directly or through the shape
 * converters. They call ObjectTransform on the root before WorldTransform, then read positions
 * back through getTVertexPosition, getWVertexPosition and the raw vertex buffer. Label text is
 * read by reflection from the private m_Texts list, so the Labels helper depends on that field's
 * name and on its ObjText elements.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Teltatro.Tests
{
    public class GeoObject3DTests
    {
        static readonly JColor Red = new JColor(1, 0, 0);

        /// <summary>
        /// Compares each coordinate to four decimal places, so float rounding in the rotation
        /// matrices (cos 90 degrees is not exactly zero in float) does not fail the check.
        /// </summary>
        static void Near(double x, double y, double z, JPoint P)
        {
            Assert.Equal(x, P.x, 4); Assert.Equal(y, P.y, 4); Assert.Equal(z, P.z, 4);
        }

        static string[] Labels(object GO)
        {
            // Reads the non-public m_Texts ArrayList by reflection; if the field is renamed,
            // GetField returns null and the GetValue call throws a NullReferenceException.
            ArrayList Texts = (ArrayList)GO.GetType().GetField("m_Texts", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GO);
            // Returns each label's Text in list order, so the assertions also check the order of
            // the labels.
            return Texts.Cast<ObjText>().Select(T => T.Text).ToArray();
        }

        [Fact]
        public void TransformsMoveChildrenAndPhasesWithTheirParents()
        {
            // A holder at (0,0,5) turned 90 degrees about y, a point child at (1,0,0) in it, and a phase.
            GeoObject3D Root = new GeoObject3D("Root") { Position = new JPoint(0, 0, 5), Rotation = new Vector3(0, 90, 0) };
            // The child has two points, (0,0,0) and (0,0,1), so the second point shows how an
            // off-origin vertex goes through both turns.
            GeoObject3D Child = new GeoObject3D("Child", new[] { new JPoint(0, 0, 0), new JPoint(0, 0, 1) }, Red, PrimitiveTypes.POINTS);
            Child.Position = new JPoint(1, 0, 0);
            Child.Rotation = new Vector3(0, 0, 90);                 // turned first, then moved: (0,0,0) stays at (1,0,0)
            GeoObject3D Phase = new GeoObject3D("Phase", new[] { new JPoint(0, 0, 0) }, Red, PrimitiveTypes.POINTS) { Position = new JPoint(7, 7, 7) };
            Root.addSubObject(Child);
            Root.m_Phases.Add(Phase);
            for (int i = 0; i < 2; i++) { Root.ObjectTransform(); Root.WorldTransform(); }   // repeated calls do not compound

            // getTVertexPosition holds only the child's own transform: the origin, turned about z,
            // stays at the origin and is then moved by Position to (1,0,0); the root's matrix
            // plays no part.
            Near(1, 0, 0, Child.getTVertexPosition(0));
            Near(0, 0, 4, Child.getWVertexPosition(0));      // (1,0,0) turned to (0,0,-1), then moved by (0,0,5)
            // Vertex 1, (0,0,1), is unchanged by the turn about z and is moved to (1,0,1). The
            // root's 90-degree turn about y maps it to (1,0,-1), and the root's position then
            // moves it to (1,0,4).
            Near(1, 0, 4, Child.getWVertexPosition(1));
            Near(0, 0, 5, Phase.getWVertexPosition(0));      // a phase keeps its own place and gets the root's matrix only
            // The buffer holds the world positions flattened to x,y,z per vertex. Rounding to four
            // places and adding 0f turns any -0 into +0 before the exact array comparison.
            Assert.Equal(new float[] { 0, 0, 4, 1, 0, 4 }, Child.m_VertexBuffer.m_Positions.Select(v => (float)Math.Round(v, 4) + 0f).ToArray());
            // vLookAt is a direction, so it is added to the origin point to make a JPoint for
            // Near; after the root's turn about y, the look direction is (1,0,0).
            Near(1, 0, 0, new JPoint() + Root.m_Orientation.vLookAt);
            Assert.Equal(new JPoint(0, 0, 5), Root.m_Orientation.Position);
            // The phase is not counted in nSubObjects: only the object added through addSubObject
            // is.
            Assert.Contains("Obj.Transf. : True", Root.ToString());
            Assert.Contains("nSubObjects : 1", Root.ToString());

            // The double twin, one level deeper: grandchild matrices come first.
            JdGeoObject3D dRoot = new JdGeoObject3D("Root") { Position = new JdPoint(0, 0, 5), Rotation = new dVector3(0, 90, 0) };
            // dChild has no vertices and no turn; its only effect is to add its offset to the
            // grandchild.
            JdGeoObject3D dChild = new JdGeoObject3D("Child") { Position = new JdPoint(1, 0, 0) };
            JdGeoObject3D dGrand = new JdGeoObject3D("Grand", new[] { new JdPoint(0, 0, 0) }, Red, PrimitiveTypes.POINTS) { Rotation = new dVector3(0, 0, 90), Position = new JdPoint(0, 2, 0) };
            dRoot.addSubObject(dChild);
            dChild.addSubObject(dGrand);
            dRoot.ObjectTransform();
            dRoot.WorldTransform();
            JdPoint W = dGrand.getWVertexPosition(0);        // (0,2,0) + (1,0,0) = (1,2,0), turned about y to (0,2,-1), + (0,0,5)
            // The double path is held to nine decimal places, where the float checks allow only
            // four.
            Assert.Equal(0, W.x, 9); Assert.Equal(2, W.y, 9); Assert.Equal(4, W.z, 9);
        }

        [Fact]
        public void LabelsCarryTheVertexCoordinatesAndChangeTextReplacesThem()
        {
            GeoObject3D Box = new GBox(new JBox(new JPoint(0, 0, 0), new JPoint(2, 4, 6), JMatrix44.Translation3D(new Vector3(1, 1, 1))), Red) { ShowPm = true }.ToGeoObject3D();
            GeoObject3D Pm = (GeoObject3D)Box.m_SubObjects[0];
            Assert.Equal(new[] { "PM  2/3/4" }, Labels(Pm));
            Pm.ChangeText(0, "Centre");
            Assert.Equal(new[] { "Centre" }, Labels(Pm));

            JdGeoObject3D Line = new GdLine(new JdLine(new JdPoint(0, 0, 0), new JdPoint(1.234, 5.678, 0)), Red).TodGeoObject3D();
            Line.LabelAllPoints(Red);
            int Extra = Line.AddExtraVertex(new JdPoint(9, 9, 9));
            Line.AddText(Extra, "E", Red, true, true);
            Assert.Equal(new[] { " 0/0/0", " 1.23/5.68/0", "E 9/9/9" }, Labels(Line).Select(s => s.Replace(',', '.')).ToArray());
        }

        [Fact]
        public void ColorGivesEveryVertexTheColour()
        {
            GeoObject3D Line = new GLine(new JLine(new JPoint(0, 0, 0), new JPoint(1, 1, 1)), new JColor(0, 1, 0)).ToGeoObject3D();
            Line.Color = new JColor(0, 0, 1, 0.5f);
            Assert.All(Line.m_VertexBuffer.GetVertices(), V => Assert.Equal(new JColor(0, 0, 1, 0.5f), V.Color));

            JdGeoObject3D dLine = new GdLine(new JdLine(new JdPoint(0, 0, 0), new JdPoint(1, 1, 1)), new JColor(0, 1, 0)).TodGeoObject3D();
            dLine.Color = new JColor(0, 0, 1, 0.5f);
            Assert.All(dLine.m_VertexBuffer.GetVertices(), V => Assert.Equal(new JColor(0, 0, 1, 0.5f), V.Color));
        }
    }
}
