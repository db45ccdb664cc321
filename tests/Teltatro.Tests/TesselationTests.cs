/*
 * Checks that polygons with a window, a self-crossing or two overlapping contours are cut into
 * triangles of the right area by both ToGeoObject3D and ToGeoObject3D_2, and that malformed
 * polygons come back as an object named "Error". The helpers build axis-parallel squares in either
 * winding and wrap border and window arrays into a GPolygon. They then expand every index buffer
 * of the resulting drawable into triangles by its primitive type, and sum the triangles' unsigned
 * areas. Each test builds fresh polygons and asserts on area, triangle centroids, vertex numbering
 * or the returned object's name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Teltatro.Tests
{
    public class TesselationTests
    {
        static readonly JColor C = new JColor(1, 0, 0);

        /// <summary>
        /// With x0 &lt; x1 and y0 &lt; y1 the corners run counter-clockwise from (x0,y0). Passing
        /// Ccw false reverses them, so a window can wind against its border. z is always 0.
        /// </summary>
        static JPoint[] Square(float x0, float y0, float x1, float y1, bool Ccw)
        {
            JPoint[] Ps = { new JPoint(x0, y0, 0), new JPoint(x1, y0, 0), new JPoint(x1, y1, 0), new JPoint(x0, y1, 0) };
            return Ccw ? Ps : Ps.Reverse().ToArray();
        }

        static GPolygon Polygon(JPoint[] Border, params JPoint[][] Windows)
        {
            // Each window array becomes an inner JPolygon. With no windows, the inner array is
            // empty.
            return new GPolygon("Pg", new JPolygon(Border, Windows.Select(W => new JPolygon(W)).ToArray()), C);
        }

        /// <summary>The triangles of a drawable's TRIANGLES, TRIANGLE_FAN and TRIANGLE_STRIP buffers.</summary>
        static List<JPoint[]> Triangles(GeoObject3D GO)
        {
            List<JPoint[]> Ts = new List<JPoint[]>();
            for (int i = 0; i < GO.m_IndexBuffers.Length; i++)
            {
                // Indices are mapped through getUVertexPosition, so the triangles hold positions
                // rather than vertex numbers.
                JPoint[] P = GO.m_IndexBuffers[i].m_Indices.Select(GO.getUVertexPosition).ToArray();
                PrimitiveTypes T = GO.m_PrimitiveTypes[i];
                // Any other primitive type fails the test rather than being miscounted as
                // triangles.
                Assert.Contains(T, new[] { PrimitiveTypes.TRIANGLES, PrimitiveTypes.TRIANGLE_FAN, PrimitiveTypes.TRIANGLE_STRIP });
                // TRIANGLES steps by 3 over disjoint triples, while fans and strips step by 1. A
                // fan keeps P[0] as its hub, so five fan indices give (0,1,2), (0,2,3) and
                // (0,3,4).
                for (int k = 0; k + 2 < P.Length; k += T == PrimitiveTypes.TRIANGLES ? 3 : 1)
                    Ts.Add(T == PrimitiveTypes.TRIANGLE_FAN ? new[] { P[0], P[k + 1], P[k + 2] } : new[] { P[k], P[k + 1], P[k + 2] });
            }
            return Ts;
        }

        static double Area(GeoObject3D GO)
        {
            // Half the absolute 2D cross product, so winding and z do not matter. For example,
            // (0,0), (1,0), (0,1) gives |1·1 − 0·0| / 2 = 0.5.
            return Triangles(GO).Sum(T => Math.Abs((T[1].x - T[0].x) * (T[2].y - T[0].y) - (T[2].x - T[0].x) * (T[1].y - T[0].y)) / 2);
        }

        [Fact]
        public void SquareWithWindowCoversTheRingAndNotTheWindow()
        {
            // A 4×4 border with a clockwise 2×2 window leaves a ring of 16 − 4 = 12.
            JPoint[] Border = Square(0, 0, 4, 4, true), Window = Square(1, 1, 3, 3, false);
            foreach (GeoObject3D GO in new[] { Polygon(Border, Window).ToGeoObject3D(), Polygon(Border, Window).ToGeoObject3D_2() })
            {
                Assert.Equal(12, Area(GO), 4);
                Assert.All(Triangles(GO), T =>
                {
                    float x = (T[0].x + T[1].x + T[2].x) / 3, y = (T[0].y + T[1].y + T[2].y) / 3;
                    // A centroid strictly inside (1,3)×(1,3) would mean a triangle lies over the
                    // window.
                    Assert.False(x > 1 && x < 3 && y > 1 && y < 3);
                });
            }
        }

        [Fact]
        public void BowTieGetsItsCrossingNumberedAfterItsPoints()
        {
            // The edges (0,0)-(2,2) and (2,0)-(0,2) cross at (1,1), which leaves two triangles of
            // area 1 each.
            JPoint[] Ps = { new JPoint(0, 0, 0), new JPoint(2, 2, 0), new JPoint(2, 0, 0), new JPoint(0, 2, 0) };
            GPolygon Pg = Polygon(Ps);
            GeoObject3D GO = Pg.ToGeoObject3D_2(WindingRule.Odd, true, true, true, false);
            Assert.Single(Pg.AdditionalRenderPoints);
            // The crossing is numbered 4, right after the four given points 0..3.
            Assert.Equal(new JPoint(1, 1, 0), Pg.AllPoints[4].Position);
            Assert.Equal(2, Area(GO), 4);
            Assert.All(Triangles(GO), T => Assert.Contains(new JPoint(1, 1, 0), T));
            // Tesselated again, the crossing keeps number 4.
            Pg.ToGeoObject3D_2(WindingRule.Odd, true, true, true, false);
            // After the first entry of each index list is skipped, every index must stay within
            // 0..4, so a second run reuses 4 instead of adding a 5.
            Assert.All(Pg.TesselateIndices.Cast<ArrayList>().SelectMany(L => L.Cast<object>().Skip(1).Cast<int>()), i => Assert.InRange(i, 0, 4));

            // JGluTesselator: GLU's combine callback makes the crossing white vertex 4 and tells a set callback, on each InitTesselator.
            GPolygon gPg = Polygon(Ps);
            GeoObject3D gGO = gPg.ToGeoObject3D();
            Assert.Equal(new JPoint(1, 1, 0), gPg.AllPoints[4].Position);
            Assert.Equal(new JColor(1, 1, 1), gPg.AdditionalRenderPoints[0].Color);
            Assert.Equal(2, Area(gGO), 4);
            ITesselator GT = new JGluTesselator();
            List<double> Told = new List<double>();
            GT.SetCombineCallback((c, v, w, o) => Told.Add(o[0]));
            for (int k = 0; k < 2; k++)
            {
                GT.InitTesselator(false); GT.BeginPolygon(); GT.BeginContour();
                for (int i = 0; i < 4; i++) GT.Vertex(Ps[i].x, Ps[i].y, 0, i);
                GT.EndContour(); GT.EndPolygon();
            }
            // The combine callback reports 4 on both runs, so numbering starts over with each
            // InitTesselator.
            Assert.Equal(new double[] { 4, 4 }, Told);
            Assert.Single(GT.GetAddionalRenderPoints());
            // All three other polygon kinds end with five vertices: the four points plus the
            // crossing.
            Assert.Equal(5, new GdPolygon("Pg", new JdPolygon(Ps.Select(P => new JdPoint(P.x, P.y, P.z)).ToArray()), C).TodGeoObject3D().m_VertexBuffer.m_nVertics);
            Assert.Contains("nVertices   : 5", new GPolygon2D(new JPolygon2D(Ps.Select(P => new JPoint2D(P.x, P.y)).ToArray()), C).ToGeoObject2D().ToString());
            Assert.Contains("nVertices   : 5", new GdPolygon2D(new JdPolygon2D(Ps.Select(P => new JdPoint2D(P.x, P.y)).ToArray()), C).ToGeoObject2D().ToString());

            // GdPolygon leaves VIdx unset: the crossing is numbered after the highest index it passed.
            GdPolygon dPg = new GdPolygon("Pg", new JdPolygon(Ps.Select(P => new JdPoint(P.x, P.y, P.z)).ToArray()), C);
            dPg.ToGeoObject3D_2();
            List<int> Is = dPg.TesselateIndices.Cast<ArrayList>().SelectMany(L => L.Cast<object>().Skip(1).Cast<int>()).ToList();
            Assert.Contains(4, Is);
            Assert.All(Is, i => Assert.InRange(i, 0, 4));

            // A pentagram's five crossings are vertices of its drawable.
            JdPoint[] Star = Enumerable.Range(0, 5).Select(k => new JdPoint(Math.Cos(k * 0.8 * Math.PI), Math.Sin(k * 0.8 * Math.PI), 0)).ToArray();
            JdGeoObject3D dStar = new GdPolygon("Star", new JdPolygon(Star), C).ToGeoObject3D_2();
            // Every index must fall inside the vertex buffer, which shows that the crossings were
            // added as vertices.
            Assert.All(dStar.m_IndexBuffers.SelectMany(IB => IB.m_Indices), i => Assert.InRange(i, 0, dStar.m_VertexBuffer.m_nVertics - 1));
        }

        [Fact]
        public void OddLeavesTheOverlapOfTwoContoursOpenAndNonZeroFillsIt()
        {
            JPoint[] A = Square(0, 0, 2, 2, true), B = Square(1, 1, 3, 3, true);
            // The squares overlap in a 1×1 cell. Odd leaves that cell open, giving 4 + 4 − 2 = 6,
            // while NonZero fills it because both squares wind the same way, giving 7.
            Assert.Equal(6, Area(Polygon(A, B).ToGeoObject3D_2(WindingRule.Odd, true, true, true, false)), 4);
            Assert.Equal(7, Area(Polygon(A, B).ToGeoObject3D_2(WindingRule.NonZero, true, true, true, false)), 4);
        }

        [Fact]
        public void PolygonIsOkRefusesTooFewPointsCollinearPointsAndAWindowEqualToTheBorder()
        {
            GPolygon[] Bad =
            {
                Polygon(new[] { new JPoint(0, 0, 0), new JPoint(1, 0, 0) }),
                Polygon(new[] { new JPoint(0, 0, 0), new JPoint(1, 0, 0), new JPoint(3, 0, 0) }),
                Polygon(Square(0, 0, 4, 4, true), Square(0, 0, 4, 4, false)),
            };
            Assert.All(Bad, Pg =>
            {
                Assert.False(Pg.PolygonIsOk(true, true, true, false));
                Assert.Equal("Error", Pg.ToGeoObject3D().Name);
                Assert.Equal("Error", Pg.ToGeoObject3D_2().Name);
            });
            // Points on a diagonal give the "Error" object, two points of a 2D polygon an empty one, at once.
            GeoObject3D Diagonal = null;
            // Wait(1000) asserts that the call returns within a second.
            Assert.True(Task.Run(() => Diagonal = Polygon(new[] { new JPoint(0, 0, 0), new JPoint(1, 1, 0), new JPoint(3, 3, 0) }).ToGeoObject3D()).Wait(1000));
            Assert.Equal("Error", Diagonal.Name);
            Assert.True(Task.Run(() => new GPolygon2D(new JPolygon2D(new[] { new JPoint2D(0, 0), new JPoint2D(1, 0) }), C).ToGeoObject2D()).Wait(1000));
        }
    }
}
