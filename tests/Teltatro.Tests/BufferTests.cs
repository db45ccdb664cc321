/*
 * Tests the float and double vertex buffers and the index buffer against two fixed vertices built
 * by Float and Double. Each buffer is checked on four things: giving back its vertices, finding a
 * vertex by its attributes with Contains (which returns the vertex index or -1), moving positions,
 * and interleaving its data into the layouts named by OpenGL formats. The 2D variants are expected
 * to match a vertex without z and to throw on any call that needs 3D vertices.
 */
using System;
using System.Linq;
using Tao.OpenGl;
using Xunit;

namespace Teltatro.Tests
{
    public class BufferTests
    {
        // Two vertices: position, colour (r,g,b,a), texture coordinate, normal.
        static VertexBuffer Float() => new VertexBuffer(new[] {
            new JVertex(new JPoint(1, 2, 3), new JColor(1, 0, 0, 1), new JPoint2D(0, 1), new Vector3(0, 0, 1)),
            new JVertex(new JPoint(4, 5, 6), new JColor(0, 1, 0, 0), new JPoint2D(1, 0), new Vector3(1, 0, 0)) });

        /// <summary>
        /// These are the same two vertices in double precision; the double types name the texture
        /// coordinate list TextureKoords.
        /// </summary>
        static JdVertexBuffer Double() => new JdVertexBuffer(new[] {
            new JdVertex(new JdPoint(1, 2, 3), new JColor(1, 0, 0, 1), new JdPoint2D(0, 1), new dVector3(0, 0, 1)),
            new JdVertex(new JdPoint(4, 5, 6), new JColor(0, 1, 0, 0), new JdPoint2D(1, 0), new dVector3(1, 0, 0)) });

        /// <summary>
        /// Expected counts for the 12 indices 0..11: 12 points, 6 lines, 11 strip segments (n-1),
        /// 12 loop segments, 4 triangles, 10 fan or strip triangles (n-2), 3 quads, 5 quad strip
        /// quads ((n-2)/2) and one convex polygon.
        /// </summary>
        [Theory]
        [InlineData(PrimitiveTypes.POINTS, 12)]
        [InlineData(PrimitiveTypes.LINES, 6)]
        [InlineData(PrimitiveTypes.LINE_STRIP, 11)]
        [InlineData(PrimitiveTypes.LINE_LOOP, 12)]
        [InlineData(PrimitiveTypes.TRIANGLES, 4)]
        [InlineData(PrimitiveTypes.TRIANGLE_FAN, 10)]
        [InlineData(PrimitiveTypes.TRIANGLE_STRIP, 10)]
        [InlineData(PrimitiveTypes.QUADS, 3)]
        [InlineData(PrimitiveTypes.QUAD_STRIP, 5)]
        [InlineData(PrimitiveTypes.POLYGON_CONVEX, 1)]
        public void IndexBufferCountsThePrimitivesOfItsType(PrimitiveTypes Type, int Count)
        {
            Assert.Equal(Count, new IndexBuffer(Enumerable.Range(0, 12).ToArray(), Type).PrimitivesCount);
        }

        [Fact]
        public void VertexBufferGivesBackItsVerticesFindsThemByEveryAttributeAndMovesThem()
        {
            var B = Float();
            var Back = B.GetVertices();
            Assert.Equal(new[] { new JPoint(1, 2, 3), new JPoint(4, 5, 6) }, Back.Select(v => v.Position));
            Assert.Equal(new JColor(0, 1, 0, 0), Back[1].Color);
            Assert.Equal(new Vector3(1, 0, 0), Back[1].Normal);
            Assert.Equal(new JPoint2D(1, 0), Back[1].TextureCoords[0]);

            float[] A = { 4, 5, 6, 0, 1, 0, 0, 1, 0, 1, 0, 0 }; // x,y,z,r,g,b,a,u,v,nx,ny,nz of vertex 1
            // Contains is called with all twelve attributes spread out from the array, so that
            // each slot can be changed in turn.
            Func<float[], int> Contains = a => B.Contains(a[0], a[1], a[2], a[3], a[4], a[5], a[6], a[7], a[8], a[9], a[10], a[11]);
            Assert.Equal(1, Contains(A));
            // Shifting any one of the twelve values by 0.5 must make the search fail, which shows
            // that every attribute takes part in the match.
            for (int i = 0; i < A.Length; i++)
            {
                var Other = (float[])A.Clone();
                Other[i] += 0.5f;
                Assert.Equal(-1, Contains(Other));
            }

            // Giving one new position updates only vertex 0; vertex 1 keeps (4/5/6), as the
            // expected text shows.
            B.UpdateVertexPositions(new[] { new JPoint(7, 8, 9) });
            // ToString gives the count and then each position, with no separators between the
            // entries.
            Assert.Equal("nVertices: 2P: (7/8/9)P: (4/5/6)", B.ToString());
        }

        [Fact]
        public void JdVertexBufferGivesBackItsVerticesFindsThemByEveryAttributeAndMovesThem()
        {
            var B = Double();
            var Back = B.GetVertices();
            Assert.Equal(new[] { new JdPoint(1, 2, 3), new JdPoint(4, 5, 6) }, Back.Select(v => v.Position));
            Assert.Equal(new JColor(0, 1, 0, 0), Back[1].Color);
            Assert.Equal(new dVector3(1, 0, 0), Back[1].Normal);
            Assert.Equal(new JdPoint2D(1, 0), Back[1].TextureKoords[0]);

            double[] A = { 4, 5, 6, 0, 1, 0, 0, 1, 0 }; // x,y,z,r,g,b,a,u,v of vertex 1
            // The double Contains takes no normal, so only these nine values are changed below;
            // the colour is compared even though it is stored as float, and 0.1f widened to double
            // is not equal to 0.1.
            Func<double[], int> Contains = a => B.Contains(a[0], a[1], a[2], a[3], a[4], a[5], a[6], a[7], a[8]);
            Assert.Equal(1, Contains(A));
            for (int i = 0; i < A.Length; i++)
            {
                var Other = (double[])A.Clone();
                Other[i] += 0.5;
                Assert.Equal(-1, Contains(Other));
            }

            // found by colours such as one tenth, given as double
            Assert.Equal(0, new JdVertexBuffer(new[] { new JdVertex(new JdPoint(1, 2, 3), new JColor(0.1f, 0.2f, 0.3f, 0.7f)) }).Contains(1, 2, 3, 0.1, 0.2, 0.3, 0.7, 0, 0));

            // As in the float test, only vertex 0 moves.
            B.UpdateVertexPositions(new[] { new JdPoint(7, 8, 9) });
            Assert.Equal("nVertices: 2P: (7/8/9)P: (4/5/6)", B.ToString());
        }

        /// <summary>
        /// Expected interleavings of the two vertices: V3F is just x,y,z; C3F_V3F puts r,g,b before
        /// the position and drops alpha; T2F_C4F_N3F_V3F gives u,v, then r,g,b,a, then the normal,
        /// then the position, which is 12 values per vertex.
        /// </summary>
        [Theory]
        [InlineData(Gl.GL_V3F, new double[] { 1, 2, 3, 4, 5, 6 })]
        [InlineData(Gl.GL_C3F_V3F, new double[] { 1, 0, 0, 1, 2, 3, 0, 1, 0, 4, 5, 6 })]
        [InlineData(Gl.GL_T2F_C4F_N3F_V3F, new double[] { 0, 1, 1, 0, 0, 1, 0, 0, 1, 1, 2, 3, 1, 0, 0, 1, 0, 0, 1, 0, 0, 4, 5, 6 })]
        public void BufferObjectVerticesAreInterleavedInTheAskedFormat(int Format, double[] Expected)
        {
            // The float result is widened to double so that both buffers compare against the same
            // expected array.
            Assert.Equal(Expected, Float().GetAsJBufferObjectVertices(Format).Select(f => (double)f));
            Assert.Equal(Expected, Double().GetAsJBufferObjectVertices(Format));
        }

        [Fact]
        public void A2DBufferMatchesWithoutZAndHasNo3DVertices()
        {
            // A 2D vertex carries only a position, a colour and a texture coordinate.
            var B = new VertexBuffer(new[] { new JVertex2D(new JPoint2D(1, 2), new JColor(1, 0, 0, 1), new JPoint2D(0, 1)) });
            var dB = new JdVertexBuffer(new[] { new JdVertex2D(new JdPoint2D(1, 2), new JColor(1, 0, 0, 1), new JdPoint2D(0, 1)) });
            // Here z is 99 and the normal is 7,7,7, yet index 0 is found, so the 2D buffer ignores
            // them; in the next line, changing u from 0 to 1 makes the match fail.
            Assert.Equal(0, B.Contains(1, 2, 99, 1, 0, 0, 1, 0, 1, 7, 7, 7));
            Assert.Equal(-1, B.Contains(1, 2, 0, 1, 0, 0, 1, 1, 1, 0, 0, 1));
            Assert.Equal(0, dB.Contains(1, 2, 99, 1, 0, 0, 1, 0, 1));
            Assert.Equal(-1, dB.Contains(1, 2, 0, 1, 0, 0, 1, 1, 1));

            B.UpdateVertexPositions(new[] { new JPoint2D(3, 4) });
            dB.UpdateVertexPositions(new[] { new JdPoint2D(3, 4) });
            Assert.Equal("nVertices: 1P: (3/4)", B.ToString());
            Assert.Equal("nVertices: 1P: (3/4)", dB.ToString());

            // Both 3D views of a 2D buffer throw a plain Exception; the message is checked only
            // for GetVertices.
            Assert.Equal("Vertexbuffer is 2D", Assert.Throws<Exception>(() => B.GetVertices()).Message);
            Assert.Throws<Exception>(() => B.GetAsJBufferObjectVertices(Gl.GL_V3F));
            Assert.Equal("Vertexbuffer is 2D", Assert.Throws<Exception>(() => dB.GetVertices()).Message);
            Assert.Throws<Exception>(() => dB.GetAsJBufferObjectVertices(Gl.GL_V3F));
        }
    }
}
