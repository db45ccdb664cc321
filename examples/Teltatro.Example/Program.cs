using System;
using Teltatro;

namespace Teltatro.Example
{
    /// <summary>
    /// Opens a Teltatro window with a few 3D and 2D shapes, a light and a message; Esc ends it.
    /// Given a folder, it looks there for the standard skyboxes and floors (F3/F4 choose them).
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            TeltatroGLWindow Win = new TeltatroGLWindow(800, 600, "Teltatro Example", null, false, false);

            GBox Box = new GBox(new JBox(new JPoint(-5, -5, -5), new JPoint(5, 5, 5),
                JMatrix44.RotationRightHandDEG(new Vector3(0, 30, 0))), new JColor(0.9f, 0.2f, 0.2f));
            Box.ShowPm = true;
            Win.AddGeoObject3D("Box", Box.ToGeoObject3D(), XuWorldObjectType.FixedObject);
            GSphere Sphere = new GSphere(new JSphere(new JPoint(-20, 0, 0), 6), 16, new JColor(0.2f, 0.4f, 1), new JColor(1, 1, 1));
            Win.AddGeoObject3D("Sphere", Sphere.ToGeoObject3D(), XuWorldObjectType.FixedObject);
            GArrow Arrow = new GArrow(new JPoint(15, -5, 0), new Vector3(0, 1, 0), 15, 3, TipArrowType.Pyramid, new JColor(1, 1, 0));
            Win.AddGeoObject3D("Arrow", Arrow.ToGeoObject3D(), XuWorldObjectType.FixedObject);
            GdCircle Ring = new GdCircle(new JdCircle(new JdPoint(0, -10, 0), 25, new dVector3(0, 1, 0)), new JColor(0.2f, 1, 0.2f), 48);
            Ring.Fill = false;
            Win.ReplaceJdGeoObject3D("Ring", Ring.TodGeoObject3D(), XuWorldObjectType.FixedObject);

            // 2D objects are fitted together into the window: a dark corner point keeps these small.
            Win.AddGeoObject2D(new GPoint2D(-16, 12, new JColor(0, 0, 0)).ToGeoObject2D());
            Win.AddGeoObject2D(new GCircle2D(new JCircle2D(new JPoint2D(0, 0), 1), new JColor(1, 0.5f, 0), 32).ToGeoObject2D());
            GdPolygon2D Triangle = new GdPolygon2D(new JdPolygon2D(new JdPoint2D[] {
                new JdPoint2D(2, -1), new JdPoint2D(4, -1), new JdPoint2D(3, 1) }), new JColor(0.6f, 0.2f, 1));
            Win.m_dGeoObjects2D.Add(Triangle.ToGeoObject2D());

            Win.Lights.Add(new JLightSource());
            Win.EnableColorMaterial();

            if (args.Length > 0)
            {
                JSearchPaths.AddSearchDir("Example", args[0]);
                Win.SetStdSkyboxes(StdSkyboxes.All);
                Win.SetStdFloors(StdFloors.All);
            }

            Win.PostMessage("Teltatro: arrows and I/J/K/L move, F1-F11, Esc ends", 10);
            Win.Run();
            Win.Dispose();
        }
    }
}
