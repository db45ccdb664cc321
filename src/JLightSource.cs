/*
 * Keeps the settings of one OpenGL light and uploads them to the fixed-function pipeline.
 * GetLightID turns a slot index into a GL light constant, and SetLight enables that light and then
 * sends its colours, position, optional spot settings and attenuation.
 */
using System;
using Tao.OpenGl;
namespace Teltatro
{
    /// <summary>
    /// Luz dentro do mundo 3D.
    /// Basada en "beginner_tutorial8a.cpp" dentro do tutorial standar do SDL para OpenGL
    /// Traducion ás lingoaxe c#
    /// </summary>
    [Serializable]
    public class JLightSource
    {
        public JColor AmbientComponent = new JColor(0.5f, 0.5f, 0.5f, 1f);
        public JColor DiffuseComponent = new JColor(0.3f, 0.3f, 0.3f, 1f);
        public JColor SpecularComponent = new JColor(0.3f, 0.3f, 0.3f, 1f);

        public JPoint Position = new JPoint(0, 0, 1);
        public Vector3 vDirection = new Vector3(0, 0, -1);

        public float AttenutationConstant = 1;
        public float AttenutationLinear = 0;
        public float AttenutationQuadratic = 0;

        public float CutOffAngle = -1; // Non usase
        public bool IsInfiniteDistanceAway = false;


        /// <summary>
        /// Slots 0 to 7 map to GL_LIGHT0 to GL_LIGHT7; any other index falls back to GL_LIGHT0, so
        /// sources given out-of-range slots overwrite each other.
        /// </summary>
        public int GetLightID(int lidx)
        {
            switch (lidx)
            {
                case 0: return Gl.GL_LIGHT0;
                case 1: return Gl.GL_LIGHT1;
                case 2: return Gl.GL_LIGHT2;
                case 3: return Gl.GL_LIGHT3;
                case 4: return Gl.GL_LIGHT4;
                case 5: return Gl.GL_LIGHT5;
                case 6: return Gl.GL_LIGHT6;
                case 7: return Gl.GL_LIGHT7;
                default: return Gl.GL_LIGHT0;
            }
        }

        /// <summary>
        /// Needs a current GL context. OpenGL transforms the position by the modelview matrix in
        /// effect at the moment of the call, so where SetLight sits relative to the camera
        /// transform decides where the light ends up.
        /// </summary>
        public void SetLight(int lidx)
        {
            // Habilita a luz
            int LightID = GetLightID(lidx);

            Gl.glEnable(LightID);

            // Pon as propiedades da luz.
            Gl.glLightModelfv(Gl.GL_LIGHT_MODEL_AMBIENT, AmbientComponent);
            // The global ambient set just above applies to the whole scene, so with several
            // sources the last SetLight call decides it.
            Gl.glLightfv(LightID, Gl.GL_AMBIENT, AmbientComponent);
            Gl.glLightfv(LightID, Gl.GL_DIFFUSE, DiffuseComponent);
            Gl.glLightfv(LightID, Gl.GL_SPECULAR, SpecularComponent);

            // A w of 0 makes OpenGL treat the position as a direction, giving a light at infinity;
            // w of 1 places a point light.
            if (IsInfiniteDistanceAway)
            {
                Gl.glLightfv(LightID, Gl.GL_POSITION, new float[4] { Position.x,
                Position.y, Position.z, 0f});
            }
            else
            {
                Gl.glLightfv(LightID, Gl.GL_POSITION, new float[4] { Position.x,
                Position.y, Position.z, 1f});
            }
            // With the default of -1 no spot direction or cutoff is sent, and GL keeps whatever
            // spot settings it already has for that light.
            if (CutOffAngle != -1)
            {
                Gl.glLightfv(LightID, Gl.GL_SPOT_DIRECTION, vDirection);
                Gl.glLightf(LightID, Gl.GL_SPOT_CUTOFF, CutOffAngle);
            }

            //Set the constant, linear, and quadratic attenutation factors.
            Gl.glLightf(LightID, Gl.GL_CONSTANT_ATTENUATION, AttenutationConstant);
            Gl.glLightf(LightID, Gl.GL_LINEAR_ATTENUATION, AttenutationLinear);
            Gl.glLightf(LightID, Gl.GL_QUADRATIC_ATTENUATION, AttenutationQuadratic);
        }
    }
}
