/*
 * Checks the generators that turn shape descriptions into drawable objects. Circles, ellipses,
 * ellipsoids, spheres, boxes, helices, parametric curves and surfaces, polygons with windows and
 * arrows are covered, in float, double and 2D forms. Most assertions read vertices back through
 * getUVertexPosition, taking the vertex count from the object's ToString report. They test
 * geometric properties, such as distance from a centre, an ellipse equation or a coordinate shared
 * by a face, rather than exact coordinates, so any vertex order that meets them passes. Index
 * buffers and primitive types, read by reflection or directly, show how the points are joined. One
 * test renders into a TestWindow and samples frame pixels to check the colours.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace Teltatro.Tests
{
    public class ShapeTests
    {
        static readonly JColor C = new JColor(1, 0, 0);

        /// <summary>A drawable's field (m_IndexBuffers, m_PrimitiveTypes) read by reflection.</summary>
        static T Field<T>(object o, string Name)
        {
            // Searches public and non-public instance fields, so the helper works whether or not a
            // field is exposed; if the name is missing, GetField returns null and GetValue throws.
            return (T)o.GetType().GetField(Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static int NVertices(object GO)
        {
            // Takes the digits after "nVertices", allowing spaces around the colon. If the report
            // lacks that entry, Groups[1].Value is empty and int.Parse throws a FormatException.
            return int.Parse(Regex.Match(GO.ToString(), @"nVertices\s*:\s*(\d+)").Groups[1].Value);
        }

        static JPoint[] Vertices(GeoObject3D GO)
        {
            // Positions from getUVertexPosition for indices 0 to n-1, in buffer order.
            return Enumerable.Range(0, NVertices(GO)).Select(i => GO.getUVertexPosition(i)).ToArray();
        }

        static JdPoint[] Vertices(JdGeoObject3D GO)
        {
            return Enumerable.Range(0, NVertices(GO)).Select(i => GO.getUVertexPosition(i)).ToArray();
        }

        /// <summary>
        /// Euclidean distance, computed in double even from the float fields.
        /// </summary>
        static double Dist(JPoint A, JPoint B) => Math.Sqrt((A.x - B.x) * (A.x - B.x) + (A.y - B.y) * (A.y - B.y) + (A.z - B.z) * (A.z - B.z));
        static double Dist(JdPoint A, JdPoint B) => Math.Sqrt((A.x - B.x) * (A.x - B.x) + (A.y - B.y) * (A.y - B.y) + (A.z - B.z) * (A.z - B.z));

        [Fact]
        public void CircleAndEllipseGiveClosedOutlinesAroundTheCentreAndFilledPolygons()
        {
            // A circle of radius 2 about (1,2,3) lying in the plane x = 1.
            JPoint Pm = new JPoint(1, 2, 3);
            // With Fill off, the 12 requested points give exactly 12 outline vertices.
            GeoObject3D Outline = new GCircle(new JCircle(Pm, 2, new Vector3(1, 0, 0)), C, 12) { Fill = false }.ToGeoObject3D();
            JPoint[] Ps = Vertices(Outline);
            Assert.Equal(12, Ps.Length);
            // The first and last vertices coincide, which closes the outline.
            Assert.True(Dist(Ps[0], Ps[11]) < 1e-4);
            // Every point lies at radius 2 and in the plane x = 1, which is normal to the axis
            // (1,0,0).
            Assert.All(Ps, P => { Assert.Equal(2, Dist(P, Pm), 4); Assert.Equal(1, P.x, 4); });
            // Rounding to three places merges the closing duplicate with the first point: 12
            // vertices give 11 distinct positions, so the circle is cut into 11 steps.
            Assert.Equal(11, Ps.Select(P => Math.Round(P.y, 3) + "/" + Math.Round(P.z, 3)).Distinct().Count());

            // Filled with ShowPm, the circle keeps 12 vertices, and every one is used by some
            // index buffer. The centre marker becomes sub object 0, with its single vertex at Pm.
            GeoObject3D Filled = new GCircle(new JCircle(Pm, 2, new Vector3(1, 0, 0)), C, 12) { ShowPm = true }.ToGeoObject3D();
            Assert.Equal(12, NVertices(Filled));
            Assert.Equal(12, Field<IndexBuffer[]>(Filled, "m_IndexBuffers").SelectMany(IB => IB.m_Indices).Distinct().Count());
            Assert.Equal(Pm, ((GeoObject3D)Filled.m_SubObjects[0]).getUVertexPosition(0));

            // An ellipse with half axes 3 (x) and 1 (z) about Pm, and its double twin.
            JEllipse E = new JEllipse(Pm, Pm + new Vector3(3, 0, 0), Pm + new Vector3(0, 0, 1));
            JPoint[] Es = Vertices(new GEllipse(E, 16, C).ToGeoObject3D());
            Assert.Equal(16, Es.Length);
            // Every point satisfies ((x-1)/3)^2 + (z-3)^2 = 1, because the second and third
            // arguments are the ends of the two half axes, measured from Pm.
            Assert.All(Es, P => Assert.Equal(1, Math.Pow((P.x - Pm.x) / 3, 2) + Math.Pow(P.z - Pm.z, 2), 4));
            // With Fill on and ShowPm off, the count stays 16, so no centre vertex is added to the
            // buffer.
            Assert.Equal(16, NVertices(new GEllipse(E, 16, C) { Fill = true, ShowPm = false }.ToGeoObject3D()));

            JdPoint dPm = new JdPoint(1, 2, 3);
            JdPoint[] dPs = Vertices(new GdEllipse(new JdEllipse(dPm, dPm + new dVector3(3, 0, 0), dPm + new dVector3(0, 0, 1)), 16, C).TodGeoObject3D());
            Assert.Equal(16, dPs.Length);
            // The double ellipse is held to nine places instead of four.
            Assert.All(dPs, P => Assert.Equal(1, Math.Pow((P.x - 1) / 3, 2) + Math.Pow(P.z - 3, 2), 9));
            // The axis (0,0,1) puts the double circle in the plane z = 3.
            JdGeoObject3D dFilled = new GdCircle(new JdCircle(dPm, 2, new dVector3(0, 0, 1)), C, 12).TodGeoObject3D();
            Assert.All(Vertices(dFilled), P => { Assert.Equal(2, Dist(P, dPm), 9); Assert.Equal(3, P.z, 9); });
            Assert.Equal(12, NVertices(dFilled));

            // The 2D twins: outlines of the asked count on the circle / ellipse.
            GeoObject2D O2 = new GCircle2D(new JCircle2D(new JPoint2D(1, 1), 2), C, 10) { Fill = false }.ToGeoObject2D();
            Assert.Equal(10, NVertices(O2));
            // Selecting over the method group reads vertices 0 to 9, and each lies at radius 2
            // from (1,1).
            Assert.All(Enumerable.Range(0, 10).Select(O2.getUVertexPosition), P => Assert.Equal(2, Math.Sqrt((P.x - 1) * (P.x - 1) + (P.y - 1) * (P.y - 1)), 4));
            JdGeoObject2D dO2 = new GdEllipse2D(new JdEllipse2D(new JdPoint2D(0, 0), 3, 1), 10, C).ToGeoObject2D();
            Assert.Equal(10, NVertices(dO2));
            // Half axes 3 and 1 about the origin give x^2/9 + y^2 = 1.
            Assert.All(Enumerable.Range(0, 10).Select(dO2.getUVertexPosition), P => Assert.Equal(1, P.x * P.x / 9 + P.y * P.y, 9));
        }

        [Fact]
        public void EllipsoidAndSphereGiveRingsFromPoleToPoleOnTheSurface()
        {
            // Half axes 3 along x, 2 along z, 1 up (y); 8 rings of 8 points, the first and the last the poles.
            JPoint Pm = new JPoint(1, 2, 3);
            // n is both the number of rings and the number of points in each ring.
            const int n = 8;
            // The fourth point sets the half axis the rings are stacked along (y here). Both
            // colour arguments are C, so only the geometry is checked.
            GeoObject3D GO = new GEllipsoid(new JEllipsoid(Pm, Pm + new Vector3(3, 0, 0), Pm + new Vector3(0, 0, 2), Pm + new Vector3(0, 1, 0)), n, C, C).ToGeoObject3D();
            JPoint[] Ps = Vertices(GO);
            // 8 rings of 8 points give 64 vertices, so each pole is stored 8 times rather than
            // once.
            Assert.Equal(n * n, Ps.Length);
            Assert.All(Ps, P => Assert.Equal(1, Math.Pow((P.x - 1) / 3, 2) + Math.Pow(P.y - 2, 2) + Math.Pow((P.z - 3) / 2, 2), 4));
            // All of ring 0 sits at (1,1,3), Pm minus the y half axis, and all of the last ring,
            // from index 56, sits at (1,3,3).
            Assert.All(Ps.Take(n), P => Assert.True(Dist(P, new JPoint(1, 1, 3)) < 1e-5));
            Assert.All(Ps.Skip(n * (n - 1)), P => Assert.True(Dist(P, new JPoint(1, 3, 3)) < 1e-5));
            // Each ring is strictly higher than the one before, so the rings run from y-minimum to
            // y-maximum.
            for (int Ring = 1; Ring < n; Ring++)
                Assert.True(Ps[Ring * n].y > Ps[(Ring - 1) * n].y);
            // evenly spaced in latitude from -90 to 90 degrees
            for (int Ring = 0; Ring < n; Ring++)
                Assert.Equal(2 + Math.Sin(Math.PI * (Ring / (n - 1.0) - 0.5)), Ps[Ring * n].y, 4);
            // The first primitive list fills the surface with triangles.
            Assert.Equal(PrimitiveTypes.TRIANGLES, Field<PrimitiveTypes[]>(GO, "m_PrimitiveTypes")[0]);

            JPoint[] Sphere = Vertices(new GSphere(new JSphere(Pm, 2), n, C, C).ToGeoObject3D());
            Assert.All(Sphere, P => Assert.Equal(2, Dist(P, Pm), 4));
            // A sphere of radius 2 about (1,2,3) starts at its lowest point (1,0,3), with the same
            // ring order as the ellipsoid.
            Assert.True(Dist(Sphere[0], new JPoint(1, 0, 3)) < 1e-5);

            JdPoint dPm = new JdPoint(1, 2, 3);
            JdPoint[] dPs = Vertices(new GdEllipsoid(new JdEllipsoid(dPm, dPm + new dVector3(3, 0, 0), dPm + new dVector3(0, 0, 2), dPm + new dVector3(0, 1, 0)), n, C, C).TodGeoObject3D());
            Assert.Equal(n * n, dPs.Length);
            Assert.All(dPs, P => Assert.Equal(1, Math.Pow((P.x - 1) / 3, 2) + Math.Pow(P.y - 2, 2) + Math.Pow((P.z - 3) / 2, 2), 9));
            // Index 0 is the lowest point, at y = 2 - 1, and the last index, 63, is the highest,
            // at y = 2 + 1.
            Assert.Equal(1, dPs[0].y, 9);
            Assert.Equal(3, dPs[n * n - 1].y, 9);
            // Ring k lies at latitude -90 + 180k/7 degrees, so ring 6, at index 48, is at 64.29
            // degrees: y = 2 + sin(64.29 degrees), about 2.901.
            Assert.Equal(2 + Math.Sin(Math.PI * (6 / 7.0 - 0.5)), dPs[6 * n].y, 9);
        }

        /// <summary>The six quads of a box: each is a face (four distinct corners sharing one coordinate, walked
        /// along its edges), and together they are the six faces of the corners' bounding box.</summary>
        static void AssertSixFaces(double[][] Corners, int[] Quads)
        {
            // Six faces of four indices each make 24 indices in one quad list.
            Assert.Equal(24, Quads.Length);
            var Faces = new HashSet<string>();
            for (int q = 0; q < 6; q++)
            {
                // The corners of face q, taken from indices 4q to 4q+3.
                double[][] F = Quads.Skip(4 * q).Take(4).Select(i => Corners[i]).ToArray();
                // Comparing the corners as strings rejects a quad that repeats a corner.
                Assert.Equal(4, F.Select(P => string.Join("/", P)).Distinct().Count());
                // Single throws unless exactly one axis is constant across all four corners, so
                // each quad lies in one axis-aligned plane.
                int Axis = Enumerable.Range(0, 3).Single(a => F.All(P => Math.Abs(P[a] - F[0][a]) < 1e-6));
                // Consecutive corners, wrapping from the fourth back to the first, must differ in
                // exactly one coordinate, so the quad runs along the face's edges and does not
                // cross a diagonal.
                for (int k = 0; k < 4; k++)
                    Assert.Equal(1, Enumerable.Range(0, 3).Count(a => Math.Abs(F[k][a] - F[(k + 1) % 4][a]) > 1e-6));
                // A face is keyed by its constant axis and value. With two values per axis there
                // are only six possible keys, so six distinct keys mean both planes on all three
                // axes.
                Faces.Add(Axis + ":" + Math.Round(F[0][Axis], 4));
            }
            Assert.Equal(6, Faces.Count);
        }

        [Fact]
        public void BoxGivesSixFacesOfItsCornersMovedByItsMatrix()
        {
            // The corners (0,0,0) and (2,4,6) are moved by the translation (1,1,1), so x is 1 or
            // 3, y is 1 or 5 and z is 1 or 7.
            GeoObject3D GO = new GBox(new JBox(new JPoint(0, 0, 0), new JPoint(2, 4, 6), JMatrix44.Translation3D(new Vector3(1, 1, 1))), C) { ShowPm = true }.ToGeoObject3D();
            JPoint[] Ps = Vertices(GO);
            Assert.Equal(8, Ps.Length);
            Assert.All(Ps, P => Assert.True((P.x == 1 || P.x == 3) && (P.y == 1 || P.y == 5) && (P.z == 1 || P.z == 7)));
            AssertSixFaces(Ps.Select(P => new double[] { P.x, P.y, P.z }).ToArray(), Field<IndexBuffer[]>(GO, "m_IndexBuffers")[0].m_Indices);
            // The centre marker is the midpoint of the moved corners: ((1+3)/2, (1+5)/2, (1+7)/2)
            // = (2,3,4).
            Assert.Equal(new JPoint(2, 3, 4), ((GeoObject3D)GO.m_SubObjects[0]).getUVertexPosition(0));

            // Turned by 90 degrees about z: the faces stay faces.
            JdMatrix44 M = JdMatrix44.RotationRightHandDEG(new dVector3(0, 0, 90));
            // This time the box's matrix turns the corners by M, 90 degrees about z.
            JdGeoObject3D dGO = new GdBox(new JdBox(new JdPoint(0, 0, 0), new JdPoint(2, 4, 6), M), C).TodGeoObject3D();
            JdPoint[] dPs = Vertices(dGO);
            // Rounding to six places absorbs the rotation's rounding error and still finds eight
            // distinct corners.
            Assert.Equal(8, dPs.Select(P => Math.Round(P.x, 6) + "/" + Math.Round(P.y, 6) + "/" + Math.Round(P.z, 6)).Distinct().Count());
            // A right-handed turn about z maps (x,y) to (-y,x), so the y extent of 4 turns onto x
            // and the largest |x| is 4.
            Assert.Equal(4, dPs.Max(P => Math.Abs(P.x)), 9);
            // A 90-degree turn keeps every face axis-aligned, so the same face checks still hold.
            AssertSixFaces(dPs.Select(P => new[] { P.x, P.y, P.z }).ToArray(), Field<IndexBuffer[]>(dGO, "m_IndexBuffers")[0].m_Indices);

            // Not filled: the twelve edges as lines.
            JdGeoObject3D dLines = new GdBox(new JdBox(new JdPoint(0, 0, 0), new JdPoint(2, 4, 6), M), C) { Fill = false }.TodGeoObject3D();
            // With Fill off, the index buffer holds pairs of endpoints for lines.
            Assert.Equal(PrimitiveTypes.LINES, dLines.m_PrimitiveTypes[0]);
            int[] E = dLines.m_IndexBuffers[0].m_Indices;
            // Each pair is made order-free as min*8 + max, which works because every index is
            // below 8: (3,1) and (1,3) both give 11. Twelve distinct keys mean no edge is listed
            // twice.
            Assert.Equal(12, Enumerable.Range(0, 12).Select(k => Math.Min(E[2 * k], E[2 * k + 1]) * 8 + Math.Max(E[2 * k], E[2 * k + 1])).Distinct().Count());
            // The two ends of every edge agree in two of the three coordinates, so each line is a
            // box edge and not a diagonal.
            Assert.All(Enumerable.Range(0, 12), k => Assert.Equal(2, new[] { dPs[E[2 * k]].x - dPs[E[2 * k + 1]].x, dPs[E[2 * k]].y - dPs[E[2 * k + 1]].y, dPs[E[2 * k]].z - dPs[E[2 * k + 1]].z }.Count(d => Math.Abs(d) < 1e-9)));
        }

        [Fact]
        public void HelixCurvesAndSurfaceGiveTheAskedPoints()
        {
            // Two turns of radius 1 about the z axis from (0,0,0) to (0,0,4), 17 points.
            JPoint[] H = Vertices(new GHelix(new JHelix(new JPoint(0, 0, 0), new Vector3(0, 0, 4), 1, 2), C) { nPoints = 17 }.ToGeoObject3D());
            // 17 points over two turns make 8 steps per turn, 45 degrees each, and the height
            // rises 4/16 = 0.25 per step.
            Assert.Equal(17, H.Length);
            for (int i = 0; i < 17; i++)
            {
                Assert.Equal(1, Math.Sqrt(H[i].x * H[i].x + H[i].y * H[i].y), 4);
                Assert.Equal(i * 0.25, H[i].z, 4);
            }
            // After two full turns, the last point lies straight above the first, by the whole
            // axis (0,0,4).
            Assert.True(Dist(H[16], H[0] + new Vector3(0, 0, 4)) < 1e-4);
            // Two steps turn 90 degrees on radius 1, a chord of sqrt(2), about 1.41; a line that
            // only rose would move just 0.5 here.
            Assert.True(Dist(H[2], H[0]) > 1);
            JdPoint[] dH = Vertices(new GdHelix(new JdHelix(new JdPoint(0, 0, 0), new dVector3(0, 0, 4), 1, 2), C) { nPoints = 17 }.TodGeoObject3D());
            Assert.Equal(17, dH.Length);
            Assert.Equal(4, dH[16].z, 9);

            // Seven samples over t in [-1,2] are 0.5 apart, with both ends included.
            GeoObject3D Curve = new GCurve3D(new JCurve3D(t => new JPoint(t, t * t, 1), -1, 2), C, 7).ToGeoObject3D();
            // Samples 0, 3 and 6 are at t = -1, 0.5 and 2, each giving (t, t^2, 1).
            Assert.Equal(new[] { new JPoint(-1, 1, 1), new JPoint(0.5f, 0.25f, 1), new JPoint(2, 4, 1) }, new[] { 0, 3, 6 }.Select(Curve.getUVertexPosition));
            JdGeoObject3D dCurve = new GdCurve3D(new JdCurve3D(t => new JdPoint(t, t * t, 1), -1, 2), C, 7).TodGeoObject3D();
            Assert.Equal(7, NVertices(dCurve));
            Assert.Equal(4, dCurve.getUVertexPosition(6).y, 9);
            GeoObject2D Curve2 = new GCurve2D(new JCurve2D(t => new JPoint2D(t, -t), 0, 3), C, 4).ToGeoObject2D();
            // Four samples over [0,3] land on t = 0, 1, 2 and 3.
            Assert.Equal(new[] { 0f, 1, 2, 3 }, Enumerable.Range(0, 4).Select(i => Curve2.getUVertexPosition(i).x));
            JdGeoObject2D dCurve2 = new GdCurve2D(new JdCurve2D(t => new JdPoint2D(t, -t), 0, 3), C, 4).ToGeoObject2D();
            // The last sample, t = 3, gives y = -3.
            Assert.Equal(-3, dCurve2.getUVertexPosition(3).y, 9);

            // Surface z = u*v on 3 values of u in [0,1] by 5 of v in [0,2]; vertex u + v*nU.
            GeoObject3D S = new GSurface(new JSurface((u, v) => new JPoint(u, v, u * v), 0, 1, 0, 2), 3, 5, C).ToGeoObject3D();
            // 3 by 5 samples give 15 vertices.
            Assert.Equal(15, NVertices(S));
            // Both u and v step by 0.5, so index 1 + 1*3 = 4 is u = 0.5, v = 0.5, z = 0.25.
            Assert.Equal(new JPoint(0.5f, 0.5f, 0.25f), S.getUVertexPosition(1 + 1 * 3));
            // The last index, 14 = 2 + 4*3, is the corner u = 1, v = 2, z = 2.
            Assert.Equal(new JPoint(1, 2, 2), S.getUVertexPosition(14));
            // There are (3-1)*(5-1) = 8 grid cells, each two triangles of three indices, which
            // makes 48 indices.
            Assert.Equal(2 * 4 * 6, Field<IndexBuffer[]>(S, "m_IndexBuffers")[0].m_Indices.Length);
            JdGeoObject3D dS = new GdSurface(new JdSurface((u, v) => new JdPoint(u, v, u * v), 0, 1, 0, 2), 3, 5).TodGeoObject3D();
            // Index 4 is the same grid point in the double version.
            Assert.Equal(new JdPoint(0.5, 0.5, 0.25), dS.getUVertexPosition(4));
        }

        [Fact]
        public void PolygonWithAWindowGivesBorderAndWindowPointsAndAUnitNormal()
        {
            // A 4 by 4 square in the plane z = 1, with its corners counterclockwise seen from +z.
            JPoint[] Border = { new JPoint(0, 0, 1), new JPoint(4, 0, 1), new JPoint(4, 4, 1), new JPoint(0, 4, 1) };
            // The window is a 2 by 2 square in the middle of the border, listed the other way
            // round.
            JPoint[] Window = { new JPoint(1, 1, 1), new JPoint(1, 3, 1), new JPoint(3, 3, 1), new JPoint(3, 1, 1) };
            GPolygon Pg = new GPolygon("Pg", new JPolygon(Border, new[] { new JPolygon(Window) }), C);
            // AllPoints lists the border points first and then the window's, each in the order
            // given.
            Assert.Equal(Border.Concat(Window), Pg.AllPoints.Select(V => V.Position));
            // The counterclockwise border gives every border point the unit normal (0,0,1).
            Assert.All(Pg.BorderPoints, V => Assert.Equal(new Vector3(0, 0, 1), V.Normal));
            GeoObject3D GO = Pg.ToGeoObject3D();
            Assert.Equal(8, NVertices(GO));
            int[] Used = Field<IndexBuffer[]>(GO, "m_IndexBuffers").SelectMany(IB => IB.m_Indices).ToArray();
            // The fill uses all 8 vertices, the window corners included.
            Assert.Equal(Enumerable.Range(0, 8), Used.Distinct().OrderBy(i => i));
            Pg.SetColor(new JColor(0, 1, 0));
            // Index 1 is the green component of the first vertex, so SetColor reaches the rebuilt
            // buffer.
            Assert.Equal(1, Pg.ToGeoObject3D().m_VertexBuffer.m_Colors[1]);
            GeoObject3D N = Pg.Normal(2);
            // Normal(2) is a line of length 2 along the normal: its second vertex is the border's
            // centre (2,2,1) moved 2 along z.
            Assert.Equal(new JPoint(2, 2, 3), N.getUVertexPosition(1));
            // Points on one line give the "Error" object.
            Assert.Equal("Error", new GPolygon("Line", new JPolygon(new[] { new JPoint(0, 0, 0), new JPoint(1, 0, 0), new JPoint(3, 0, 0) }), C).ToGeoObject3D().m_Name);

            // The double and 2D versions reuse the same corners.
            JdPoint[] dBorder = Border.Select(P => new JdPoint(P.x, P.y, P.z)).ToArray();
            JdPoint[] dWindow = Window.Select(P => new JdPoint(P.x, P.y, P.z)).ToArray();
            GdPolygon dPg = new GdPolygon("Pg", new JdPolygon(dBorder, new[] { new JdPolygon(dWindow) }), C);
            Assert.Equal(8, NVertices(dPg.TodGeoObject3D()));
            Assert.Equal(new JdPoint(2, 2, 3), dPg.Normal(2).getUVertexPosition(1));

            GeoObject2D GO2 = new GPolygon2D(new JPolygon2D(Border.Select(P => new JPoint2D(P.x, P.y)).ToArray(),
                new[] { new JPolygon2D(Window.Select(P => new JPoint2D(P.x, P.y)).ToArray()) }), C).ToGeoObject2D();
            // The 2D fill also keeps all 8 border and window vertices.
            Assert.Equal(8, NVertices(GO2));
            JdGeoObject2D dGO2 = new GdPolygon2D(new JdPolygon2D(dBorder.Select(P => new JdPoint2D(P.x, P.y)).ToArray(),
                new[] { new JdPolygon2D(dWindow.Select(P => new JdPoint2D(P.x, P.y)).ToArray()) }), C).ToGeoObject2D();
            Assert.Equal(8, NVertices(dGO2));
        }

        [Fact]
        public void PointSphereAndBorderAreDrawnInTheirColours()
        {
            using (TestWindow T = new TestWindow())
            {
                TeltatroGLWindow W = T.Window;
                // A white background, with a camera on the z axis 50 units out, looking at the
                // origin with y up.
                W.ClearColor = new JColor(1, 1, 1);
                W.g_CamCur = W.g_Cameras.Add(new StaticCamera(new JPoint(0, 0, 50), new JPoint(0, 0, 0), new Vector3(0, 1, 0)));
                // A green point at x = -15, which is 160 - 15*2.4 = 124 on screen.
                W.AddGeoObject3D(new GPoint(new JVertex(new JPoint(-15, 0, 0), new JColor(0, 1, 0)), false).ToGeoObject3D(), XuWorldObjectType.FixedObject);
                // A sphere of radius 8 with red and blue; the frame check below expects the blue
                // at its top edge.
                W.AddGeoObject3D(new GSphere(new JSphere(new JPoint(0, 0, 0), 8), 24, new JColor(1, 0, 0), new JColor(0, 0, 1)).ToGeoObject3D(), XuWorldObjectType.FixedObject);
                JPolygon Square = new JPolygon(new[] { new JPoint(12, -4, 0), new JPoint(20, -4, 0), new JPoint(20, 4, 0), new JPoint(12, 4, 0) });
                // The frame check expects the border in black, apart from the yellow fill.
                W.AddGeoObject3D(new GPolygon("Square", Square, new JColor(1, 1, 0)) { ShowBorder = true }.ToGeoObject3D(), XuWorldObjectType.FixedObjectWithSubObjects);
                Bitmap Frame = T.Frame();
                // 2.4 pixels a unit about (160,120): the point at x 124, the sphere's top at y 101, the square's left side at x 189
                Assert.True(TestWindow.Count(Frame.Clone(new Rectangle(118, 114, 12, 12), Frame.PixelFormat), Color.Lime) > 0);
                // The strip from y 98 to 104 straddles the sphere's top at 120 - 8*2.4, about
                // 100.8.
                Assert.True(TestWindow.Count(Frame.Clone(new Rectangle(150, 98, 20, 6), Frame.PixelFormat), Color.Blue) > 0);
                Assert.True(TestWindow.Count(Frame.Clone(new Rectangle(184, 114, 10, 12), Frame.PixelFormat), Color.Black) > 0);
            }
        }

        [Fact]
        public void ArrowBuildsItsShaftAndEachTipType()
        {
            // Along y from (1,0,0), length 10: the shaft, then the tip parts between y = 9 and the point (1,10,0).
            var SubObjects = new Dictionary<TipArrowType, int> { { TipArrowType.Lines, 4 }, { TipArrowType.Triangle, 2 }, { TipArrowType.Pyramid, 5 }, { TipArrowType.Cone, 17 } };
            // The counts include the shaft, so the tips add 3 lines, 1 triangle, 4 pyramid sides
            // and 16 cone parts.
            foreach (var Tip in SubObjects)
            {
                // The direction (0,5,0) has length 5 but the arrow is 10 long, so the direction
                // sets only the heading; the shaft's line size is 2.
                GeoObject3D GO = new GArrow(new JPoint(1, 0, 0), new Vector3(0, 5, 0), 10, 2, Tip.Key, C).ToGeoObject3D();
                Assert.Equal(Tip.Value, GO.m_SubObjects.Count);
                GeoObject3D Shaft = (GeoObject3D)GO.m_SubObjects[0];
                Assert.Equal(new[] { new JPoint(1, 0, 0), new JPoint(1, 10, 0) }, Vertices(Shaft));
                Assert.Equal(2, Shaft.LineSize);
                GeoObject3D[] Parts = GO.m_SubObjects.Cast<GeoObject3D>().Skip(1).ToArray();
                // A part named "Error" would be a polygon that could not be built, as happens with
                // points on one line.
                Assert.All(Parts, Part => Assert.NotEqual("Error", Part.m_Name));
                JPoint[] TipPoints = Parts.SelectMany(Vertices).ToArray();
                // Every tip point lies between y 9 and y 10, so the tip is one unit long here.
                Assert.All(TipPoints, P => Assert.InRange(P.y, 9 - 1e-4, 10 + 1e-4));
                Assert.Contains(new JPoint(1, 10, 0), TipPoints);
            }
            // A pyramid along z or along x: four base corners around the shaft.
            foreach (Vector3 Dir in new[] { new Vector3(0, 0, 5), new Vector3(5, 0, 0) })
            {
                GeoObject3D[] Sides = new GArrow(new JPoint(0, 0, 0), Dir, 10, 2, TipArrowType.Pyramid, C).ToGeoObject3D().m_SubObjects.Cast<GeoObject3D>().Skip(1).ToArray();
                Assert.All(Sides, Part => Assert.NotEqual("Error", Part.m_Name));
                // Four base corners plus the apex give five distinct points across the four sides.
                Assert.Equal(5, Sides.SelectMany(Vertices).Select(P => Math.Round(P.x, 3) + "/" + Math.Round(P.y, 3) + "/" + Math.Round(P.z, 3)).Distinct().Count());
            }
        }
    }
}
