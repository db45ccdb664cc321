/*
 * Tests how 2D objects in a parent-child tree are transformed and fitted to a window, for both the
 * float and the double types. A child is rotated, then moved, in its parent's frame, and the world
 * places, window places and screen places are checked. The static coordinate conversions are
 * checked as round trips, along with how they handle a bound with zero width or height. Near
 * compares both coordinates to three decimals.
 */
using System;
using Xunit;

namespace Teltatro.Tests
{
    public class TwoDTransformTests
    {
        static void Near(double x, double y, double ax, double ay)
        {
            Assert.Equal(x, ax, 3);
            Assert.Equal(y, ay, 3);
        }

        [Fact]
        public void ParentWithARotatedMovedChildFitsIntoTheWindow()
        {
            // The parent line runs from (0,0) to (10,0), and the child from (0,0) to (5,0).
            GeoObject2D Parent = new GLine2D(new JLine2D(new JPoint2D(0, 0), new JPoint2D(10, 0)), new JColor(1, 1, 1)).ToGeoObject2D();
            GeoObject2D Child = new GLine2D(new JLine2D(new JPoint2D(0, 0), new JPoint2D(5, 0)), new JColor(1, 1, 1)).ToGeoObject2D();
            Parent.addSubObject(Child);
            // rotate first, then move: (5,0) turns to (0,5) and moves to (10,5)
            Child.Rotation = 90;
            Child.Position = new JPoint2D(10, 0);
            // ObjectTransform is called before WorldTransform, as every case here does.
            Parent.ObjectTransform();
            Parent.WorldTransform();
            Near(10, 5, Child.getWVertexPosition(1).x, Child.getWVertexPosition(1).y);
            // An 800×600 window with margins of 50 leaves 700×500. Keeping proportion with bounds
            // of 10×5 gives a scale of min(70, 100) = 70, so (10,5) maps to (50 + 700, 50 + 350).
            Parent.AdjustToScreen(800, 600, 50, 50, true, new JPoint2D(0, 0), new JPoint2D(10, 5));
            Near(750, 400, Child.getWiVertexPosition(1).x, Child.getWiVertexPosition(1).y);
            // The screen y counts from the top, so 600 − 400 = 200.
            Near(750, 200, Child.getSVertexPosition(1).x, Child.getSVertexPosition(1).y);

            // the parent's own matrix moves the whole tree in the world transform
            Parent.Position = new JPoint2D(1, 1);
            Parent.ObjectTransform();
            Parent.WorldTransform();
            // The parent's shift of (1,1) carries the child's end from (10,5) to (11,6).
            Near(11, 6, Child.getWVertexPosition(1).x, Child.getWVertexPosition(1).y);
            Near(1, 1, Parent.getWVertexPosition(0).x, Parent.getWVertexPosition(0).y);
            // the bounds for the fit are the new world places alone
            Near(1, 1, Parent.Min.x, Parent.Min.y);
        }

        [Fact]
        public void DoubleParentWithARotatedMovedChildFitsIntoTheWindow()
        {
            // The same case in double precision must give the same numbers.
            JdGeoObject2D Parent = new GdLine2D(new JdLine2D(new JdPoint2D(0, 0), new JdPoint2D(10, 0)), new JColor(1, 1, 1)).ToGeoObject2D();
            JdGeoObject2D Child = new GdLine2D(new JdLine2D(new JdPoint2D(0, 0), new JdPoint2D(5, 0)), new JColor(1, 1, 1)).ToGeoObject2D();
            Parent.addSubObject(Child);
            Child.Rotation = 90;
            Child.Position = new JdPoint2D(10, 0);
            Parent.ObjectTransform();
            Parent.WorldTransform();
            Near(10, 5, Child.getWVertexPosition(1).x, Child.getWVertexPosition(1).y);
            Parent.AdjustToScreen(800, 600, 50, 50, true, new JdPoint2D(0, 0), new JdPoint2D(10, 5));
            Near(750, 400, Child.getWiVertexPosition(1).x, Child.getWiVertexPosition(1).y);
            Near(750, 200, Child.getSVertexPosition(1).x, Child.getSVertexPosition(1).y);
        }

        [Fact]
        public void ScreenAndObjectCoordinatesUndoEachOtherAndAZeroExtentThrowsWithoutProportion()
        {
            // Without keepProportion, x scales by 700/10 = 70 and y by 500/5 = 100. So (4,2) maps
            // to x = 50 + 280 and window y = 50 + 200, which is screen y 600 − 250.
            JPoint2D S = GeoObject2D.ObjectCoordsToScreenCoords(new JPoint2D(4, 2), 800, 600, 50, 50, false, new JPoint2D(0, 0), new JPoint2D(10, 5));
            // without keepProportion: scales 70 and 100
            Near(50 + 280, 50 + 500 - 200, S.x, S.y);
            JPoint2D O = GeoObject2D.ScreenCoordToObjectCoords(S, 800, 600, 50, 50, false, new JPoint2D(0, 0), new JPoint2D(10, 5));
            Near(4, 2, O.x, O.y);
            // With keepProportion the point must also come back unchanged.
            JdPoint2D dS = JdGeoObject2D.ObjectCoordsToScreenCoords(new JdPoint2D(4, 2), 800, 600, 50, 50, true, new JdPoint2D(0, 0), new JdPoint2D(10, 5));
            JdPoint2D dO = JdGeoObject2D.ScreenCoordToObjectCoords(dS, 800, 600, 50, 50, true, new JdPoint2D(0, 0), new JdPoint2D(10, 5));
            Near(4, 2, dO.x, dO.y);

            // with keepProportion a line without height or width is scaled by its other extent
            JPoint2D H = GeoObject2D.WindowCoords(new JPoint2D(5, 0), 700, 500, true, new JPoint2D(0, 0), new JPoint2D(10, 0));
            Near(350, 0, H.x, H.y);
            // With zero width, the height sets the scale: 500/10 = 50, so y = 5 maps to 250.
            JdPoint2D V = JdGeoObject2D.WindowCoords(new JdPoint2D(0, 5), 700, 500, true, new JdPoint2D(0, 0), new JdPoint2D(0, 10));
            Near(0, 250, V.x, V.y);
            // Without keepProportion, a zero extent throws an exception of exactly the type
            // Exception.
            Assert.Throws<Exception>(() => GeoObject2D.WindowCoords(new JPoint2D(1, 1), 700, 500, false, new JPoint2D(0, 0), new JPoint2D(10, 0)));
            Assert.Throws<Exception>(() => JdGeoObject2D.WindowCoords(new JdPoint2D(1, 1), 700, 500, false, new JdPoint2D(0, 0), new JdPoint2D(0, 5)));
        }
    }
}
