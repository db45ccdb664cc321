/*
 * Camera fixed at the origin, target and up vector given to its constructor; only SetOrigin moves
 * it later.
 */
namespace Teltatro
{
    public class StaticCamera : JCamera
    {
        public StaticCamera(JPoint Origin, JPoint LookAt, Vector3 Up)
        {
            m_Origin = Origin;
            m_LookAt = LookAt;
            this.m_Up = Up;
        }

        public void SetOrigin(JPoint OriginNew) { m_Origin = OriginNew; }
    }
}
