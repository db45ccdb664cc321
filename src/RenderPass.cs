using System.Collections.Generic;

namespace Teltatro
{
    /// <summary>
    /// Objects that the window draws after the scene, with their own render states.
    /// </summary>
    public class RenderPass
    {
        public RenderStates RenderStates = new RenderStates();
        public List<GeoObject3D> ObjectList = new List<GeoObject3D>();
    }
}
