namespace Teltatro
{
    public class StaticCamera : JCamera
    {
        public StaticCamera(JPoint Origin, JPoint LookAt, Vector3 m_Up)
        {
            m_Origin = Origin;
            m_LookAt = LookAt;
            this.m_Up = m_Up;
        }

        public void SetOrigin(JPoint OriginNew) { m_Origin = OriginNew; }
    }
}
