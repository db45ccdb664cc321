using MathLibrary;
using Tao.OpenGl;
using Tesselation;

namespace Teltatro
{
    public class JTerraine
    {
        public JTerraine()
        {
            
        }
    }

}
