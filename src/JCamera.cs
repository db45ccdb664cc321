/*
 * Abstract camera that exposes its origin, look-at point and up vector through virtual getters,
 * backed by protected fields that default to origin (1,0,0), target 0 and +y up.
 */
using Tao.OpenGl;
using System.Windows.Forms;
namespace Teltatro
{
    public abstract class JCamera
    {
        public virtual JPoint Origin { get { return m_Origin; } }
        public virtual JPoint LookAt { get { return m_LookAt; } }
        public virtual Vector3 Up { get { return m_Up; } }

        protected JPoint m_Origin = new JPoint(1, 0, 0);
        protected JPoint m_LookAt = new JPoint(0, 0, 0);
        protected Vector3 m_Up = new Vector3(0, 1, 0);

        public JCamera() { }
    }
}
