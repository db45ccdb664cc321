/*
 * Exercises the window's object lists. 3D objects are added, fetched, replaced and removed by
 * numeric index or by string id in each of the four per-type lists, and XuWorldObjectType.All is
 * refused wherever a single list must be chosen. The same is done for the double-precision and 2D
 * lists. The tests also check that Move and MovePhysix re-run the transforms of objects in the
 * moving lists, and they map between 2D object coordinates and screen pixels after a render. Each
 * test opens a TestWindow in a using block, so the window is disposed even when an assertion
 * throws.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Teltatro.Tests
{
    public class ListTests
    {
        static GeoObject3D Line(float x)
        {
            // A vertical unit line at x; each call makes a new instance, so Assert.Same can tell
            // the objects apart.
            return new GLine(new JLine(new JPoint(x, 0, 0), new JPoint(x, 1, 0)), new JColor(1, 1, 1)).ToGeoObject3D();
        }

        [Fact]
        public void ThreeDListsAddGetReplaceAndRemoveByIndexAndIdAndRefuseAll()
        {
            using (TestWindow T = new TestWindow())
            {
                TeltatroGLWindow W = T.Window;
                foreach (XuWorldObjectType Type in new[] { XuWorldObjectType.FixedObject, XuWorldObjectType.FixedObjectWithSubObjects,
                                                          XuWorldObjectType.MoveObject, XuWorldObjectType.MoveWithSubObjects })
                {
                    // C is an empty object, used only as a replacement.
                    GeoObject3D A = Line(1), B = Line(2), C = new GeoObject3D("");
                    // The index returned here is the key for the later get, replace and remove
                    // calls on the same list.
                    long Idx = W.AddGeoObject3D(A, Type);
                    Assert.Same(A, W.GetGeoObject3D(Idx, Type));
                    W.AddGeoObject3D("b", B, Type);
                    Assert.Same(B, W.GetGeoObject3D("b", Type));
                    W.ReplaceGeoObject3D(Idx, C, Type);
                    Assert.Same(C, W.GetGeoObject3D(Idx, Type));
                    // Replacing by index renames the new object to the index's text.
                    Assert.Equal(Idx.ToString(), C.m_Name);
                    Assert.Contains(B, W.GetGeoObjects3D((int)Type));
                    W.RemoveGeoObject3D(Idx, Type);
                    W.RemoveGeoObject3D("b", Type);
                    // After removal, a get by id returns null, but removing the same id again
                    // throws; a get is the way to test for presence without an exception.
                    Assert.Null(W.GetGeoObject3D("b", Type));
                    Assert.Throws<Exception>(() => W.RemoveGeoObject3D("b", Type));
                }
                // All names no single list, so adding to it and getting from it throw; removing
                // index -1, which was never added, throws too.
                Assert.Throws<Exception>(() => W.AddGeoObject3D(Line(0), XuWorldObjectType.All));
                Assert.Throws<Exception>(() => W.AddGeoObject3D("x", Line(0), XuWorldObjectType.All));
                Assert.Throws<Exception>(() => W.GetGeoObject3D(0, XuWorldObjectType.All));
                Assert.Throws<Exception>(() => W.RemoveGeoObject3D(-1, XuWorldObjectType.FixedObject));
                // the window's own empty skybox is one of its fixed objects
                Assert.Single(W.GetGeoObjects3D((int)XuWorldObjectType.All));

                JdGeoObject3D D = new GdLine(new JdLine(new JdPoint(0, 0, 0), new JdPoint(1, 0, 0)), new JColor(1, 1, 1)).TodGeoObject3D();
                // Replacing under an id not yet in use adds the object, and the list type sets
                // IsMoveObject; replacing it again under FixedObject clears the flag.
                W.ReplaceJdGeoObject3D("d", D, XuWorldObjectType.MoveObject);
                Assert.True(D.IsMoveObject);
                // Asked for All, the getter gathers across the lists, and D is the only double
                // object present.
                Assert.Equal(new List<JdGeoObject3D> { D }, W.GetJdGeoObjects3D((int)XuWorldObjectType.All));
                W.ReplaceJdGeoObject3D("d", D, XuWorldObjectType.FixedObject);
                Assert.False(D.IsMoveObject);
            }
        }

        [Fact]
        public void MoveAndMovePhysixTransformTheMovingLists()
        {
            using (TestWindow T = new TestWindow())
            {
                // The child's offset is set after it is attached to Parent; Move still applies
                // that offset, because it re-runs the transforms.
                GeoObject3D Moving = Line(0), Parent = new GeoObject3D("Parent"), Child = Line(0);
                Parent.addSubObject(Child);
                Child.Position = new JPoint(0, 0, 3);
                T.Window.AddGeoObject3D(Moving, XuWorldObjectType.MoveObject);
                T.Window.AddGeoObject3D(Parent, XuWorldObjectType.MoveWithSubObjects);
                Moving.Position = new JPoint(5, 0, 0);
                Parent.Position = new JPoint(0, 7, 0);
                // Move transforms the moving lists: Moving's first vertex (0,0,0) lands at its new
                // position (5,0,0).
                T.Window.Move();
                Assert.Equal(new JPoint(5, 0, 0), Moving.getWVertexPosition(0));
                // the sub objects of that list are placed by their own transforms too
                Assert.Equal(new JPoint(0, 7, 3), Child.getWVertexPosition(0));
                Parent.Position = new JPoint(0, 1, 0);
                // MovePhysix places the tree the same way: with the parent moved to (0,1,0), the
                // child's first vertex lands at (0,1,3).
                T.Window.MovePhysix();
                Assert.Equal(new JPoint(0, 1, 3), Child.getWVertexPosition(0));
            }
        }

        [Fact]
        public void TwoDListsAddGetReplaceRemoveAndMapCoordinates()
        {
            using (TestWindow T = new TestWindow())
            {
                TeltatroGLWindow W = T.Window;
                GeoObject2D A = new GLine2D(new JLine2D(new JPoint2D(0, 0), new JPoint2D(10, 5)), new JColor(1, 1, 1)).ToGeoObject2D();
                GeoObject2D B = new GPoint2D(2, 2, new JColor(1, 1, 1)).ToGeoObject2D();
                // The returned index and the string id key the 2D list in the same way as the 3D
                // lists.
                long Idx = W.AddGeoObject2D(A);
                W.AddGeoObject2D("b", B);
                Assert.Same(A, W.GetGeoObject2D(Idx));
                Assert.Same(B, W.GetGeoObject2D("b"));
                W.ReplaceGeoObject2D("b", A);
                Assert.Same(A, W.GetGeoObject2D("b"));
                W.RemoveGeoObject2D("b");
                Assert.Null(W.GetGeoObject2D("b"));
                Assert.Throws<Exception>(() => W.RemoveGeoObject2D("b"));
                // Index -1 was never handed out, so removing it throws, just as removing a missing
                // id does.
                Assert.Throws<Exception>(() => W.RemoveGeoObject2D(-1));

                // 320x240 with borders 40/20: (0,0)..(10,5) scales by 24 into the bordered area
                W.Render();
                // x: 40 + 10*24 = 280. y counts down from the bottom border at 240 - 20 = 220, so
                // a height of 5 units is 220 - 5*24 = 100 pixels from the top.
                JPoint2D S = W.getScreenCoords(10, 5);
                Assert.Equal(280, S.x, 3);
                Assert.Equal(100, S.y, 3);
                // getObjCoords is the inverse mapping: the same pixel maps back to (10,5).
                JPoint2D O = W.getObjCoords(280, 100);
                Assert.Equal(10, O.x, 3);
                Assert.Equal(5, O.y, 3);
                // A null entry in the 2D list must not make the next Render throw.
                W.ReplaceGeoObject2D(Idx, null);
                W.Render();
            }
        }
    }
}
