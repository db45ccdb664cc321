/*
 * An empty terrain type: its constructor sets no state.
 */
using Tao.OpenGl;

namespace Teltatro
{
    public class JTerraine
    {
        public JTerraine()
        {
            
        }
    }

}
