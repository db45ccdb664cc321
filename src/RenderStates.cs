/*
 * Keeps a set of OpenGL depth, blending, stencil and color-write settings as plain fields and
 * applies them all at once through SetRenderStates. The enum-typed properties are write-only: each
 * setter converts the chosen enum member to the matching Gl constant and stores it in a private
 * int, which SetRenderStates later passes to OpenGL. ActivateWriteToScencil and StencilReady
 * preset the stencil fields for a two-pass mask: first mark pixels in the stencil buffer, then
 * draw only where they were marked. Nothing reaches OpenGL until SetRenderStates is called, so it
 * must run after the fields are set and before drawing.
 */
using System;
using System.Drawing.Imaging;
using Tao.OpenGl;

namespace Teltatro
{
    /// <summary>
    /// Serializable means the whole object can be serialized, private fields included. The enum
    /// properties have no backing enum field, so their choices are stored as the translated Gl
    /// integers.
    /// </summary>
    [Serializable()]
    public class RenderStates
    {
        public bool UseLightning = false;
            
        /// <summary>
        /// When false, SetRenderStates masks all four color channels, so drawing can still update
        /// depth and stencil without changing visible pixels.
        /// </summary>
        public bool WriteToColorBuffer = true;
        /// <summary>
        /// While true, every SetRenderStates call clears the stencil buffer to 0; the flag is not
        /// reset afterwards.
        /// </summary>
        public bool ClearStencilBuffer = false;
        	
        public bool DepthTest = true;
        public bool WriteToDepthBuffer = true;
        /// <summary>
        /// Holds the Gl constant that glDepthFunc receives. With the default GL_LEQUAL, a fragment
        /// at the same depth as the stored value still passes, so redrawing the same geometry is
        /// not rejected.
        /// </summary>
        private int m_DepthFunction = Gl.GL_LEQUAL;
        public OpenGlDepthFunction DepthFunction
        {
            set
            {
                // An enum value with no matching case leaves m_DepthFunction unchanged. Each of
                // the other write-only setters below behaves the same way.
                switch(value)
                {
                    case OpenGlDepthFunction.GL_ALWAYS:
                        m_DepthFunction = Gl.GL_ALWAYS;
                    break;
                    case OpenGlDepthFunction.GL_EQUAL:
                        m_DepthFunction = Gl.GL_EQUAL;
                    break;
                    case OpenGlDepthFunction.GL_GEQUAL:
                        m_DepthFunction = Gl.GL_GEQUAL;
                    break;
                    case OpenGlDepthFunction.GL_GREATER:
                        m_DepthFunction = Gl.GL_GREATER;
                    break;
                    case OpenGlDepthFunction.GL_LEQUAL:
                        m_DepthFunction = Gl.GL_LEQUAL;
                    break;
                    case OpenGlDepthFunction.GL_LESS: 
                        m_DepthFunction = Gl.GL_LESS;
                    break;
                    case OpenGlDepthFunction.GL_NEVER:  
                        m_DepthFunction = Gl.GL_NEVER;
                    break;
                    case OpenGlDepthFunction.GL_NOTEQUAL: 
                        m_DepthFunction = Gl.GL_NOTEQUAL;
                    break;
                }
            }
        }

        public bool Blending = false;
        /// <summary>
        /// Only the destination blend factor is configurable; SetRenderStates always uses
        /// GL_SRC_ALPHA as the source factor. With the default GL_ONE_MINUS_SRC_ALPHA, a source
        /// alpha of 0.25 over a black destination gives 1.0*0.25 + 0.0*0.75 = 0.25.
        /// </summary>
        private int m_BlendingFunction = Gl.GL_ONE_MINUS_SRC_ALPHA;
        
        public OpenGLBlendingFunction BlendingFunction
        {
            set
            {
                switch(value)
                {
                    case OpenGLBlendingFunction.GL_CONSTANT_ALPHA:
                        m_BlendingFunction = Gl.GL_CONSTANT_ALPHA;
                    break;
                    case OpenGLBlendingFunction.GL_CONSTANT_COLOR:
                        m_BlendingFunction = Gl.GL_CONSTANT_COLOR;
                    break;
                    case OpenGLBlendingFunction.GL_DST_ALPHA:
                        m_BlendingFunction = Gl.GL_DST_ALPHA;
                    break;
                    case OpenGLBlendingFunction.GL_DST_COLOR:
                        m_BlendingFunction = Gl.GL_DST_COLOR;
                    break;
                    case OpenGLBlendingFunction.GL_ONE:
                        m_BlendingFunction = Gl.GL_ONE;
                    break;
                    case OpenGLBlendingFunction.GL_ONE_MINUS_CONSTANT_ALPHA: 
                        m_BlendingFunction = Gl.GL_ONE_MINUS_CONSTANT_ALPHA;
                    break;
                    case OpenGLBlendingFunction.GL_ONE_MINUS_CONSTANT_COLOR: 
                        m_BlendingFunction = Gl.GL_ONE_MINUS_CONSTANT_COLOR;
                    break;
                    case OpenGLBlendingFunction.GL_ONE_MINUS_DST_ALPHA: 
                        m_BlendingFunction = Gl.GL_ONE_MINUS_DST_ALPHA;
                    break;
                    case OpenGLBlendingFunction.GL_ONE_MINUS_DST_COLOR: 
                        m_BlendingFunction = Gl.GL_ONE_MINUS_DST_COLOR;
                    break;
                    case OpenGLBlendingFunction.GL_ONE_MINUS_SRC_ALPHA: 
                        m_BlendingFunction = Gl.GL_ONE_MINUS_SRC_ALPHA;
                    break;
                    case OpenGLBlendingFunction.GL_ONE_MINUS_SRC_COLOR: 
                        m_BlendingFunction = Gl.GL_ONE_MINUS_SRC_COLOR;
                    break;
                    case OpenGLBlendingFunction.GL_SRC_ALPHA: 
                        m_BlendingFunction = Gl.GL_SRC_ALPHA;
                    break;
                    case OpenGLBlendingFunction.GL_SRC_ALPHA_SATURATE: 
                        m_BlendingFunction = Gl.GL_SRC_ALPHA_SATURATE;
                    break;
                    case OpenGLBlendingFunction.GL_SRC_COLOR: 
                        m_BlendingFunction = Gl.GL_SRC_COLOR;
                    break;
                    case OpenGLBlendingFunction.GL_ZERO: 
                        m_BlendingFunction = Gl.GL_ZERO;
                    break;
                }
            }
        }

        public bool StencilTest = false;
        
        /// <summary>
        /// Controls the stencil write mask in SetRenderStates: true passes GL_TRUE (1), so only the
        /// lowest stencil bit can be written, and false passes GL_FALSE (0), which blocks stencil
        /// writes.
        /// </summary>
        public bool WriteToScencilBuffer = false;
        private int m_StencilFunction = Gl.GL_ALWAYS;
        /// <summary>
        /// glStencilFunc compares (StencilRef &amp; StencilMask) with (stored stencil &amp;
        /// StencilMask). With both set to 1, only bit 0 takes part in the test.
        /// </summary>
        public int StencilRef = 1;
        public int StencilMask = 1;

        /// <summary>
        /// These three fields match the three arguments of glStencilOp in order: stencil test
        /// fails, stencil passes but depth fails, and both pass. The defaults leave the buffer
        /// unchanged on any failure and write StencilRef where both tests pass.
        /// </summary>
        private int m_StencilOPFail = Gl.GL_KEEP;
        private int m_StencilOPZFail = Gl.GL_KEEP;
        private int m_StencilOPZPass = Gl.GL_REPLACE;

        /// <summary>
        /// Chooses the comparison for the stencil test. GL_ALWAYS passes every fragment; GL_EQUAL
        /// with ref 1 and mask 1 passes only pixels whose stencil bit 0 is 1.
        /// </summary>
        public OpenGLStencilFunction StencilFunction
        {
            set
            {
                switch(value)
                {
                    case OpenGLStencilFunction.GL_ALWAYS:
                        m_StencilFunction = Gl.GL_ALWAYS;
                    break;
                    case OpenGLStencilFunction.GL_EQUAL:
                        m_StencilFunction = Gl.GL_EQUAL;
                    break;
                    case OpenGLStencilFunction.GL_GEQUAL:
                        m_StencilFunction = Gl.GL_GEQUAL;
                    break;
                    case OpenGLStencilFunction.GL_GREATER:
                        m_StencilFunction = Gl.GL_GREATER;
                    break;
                    case OpenGLStencilFunction.GL_LEQUAL:
                        m_StencilFunction = Gl.GL_LEQUAL;
                    break;
                    case OpenGLStencilFunction.GL_LESS: 
                        m_StencilFunction = Gl.GL_LESS;
                    break;
                    case OpenGLStencilFunction.GL_NEVER:  
                        m_StencilFunction = Gl.GL_NEVER;
                    break;
                    case OpenGLStencilFunction.GL_NOTEQUAL: 
                        m_StencilFunction = Gl.GL_NOTEQUAL;
                    break;
                }
            }
        }

        

        /// <summary>
        /// Sets the operation for fragments that fail the stencil test. GL_INCR and GL_DECR clamp
        /// at the buffer's limits; the _WRAP variants roll over instead.
        /// </summary>
        public OpenGLStencilOP StencilOPFail
        {
            set
            {
                switch(value)
                {
                    case OpenGLStencilOP.GL_DECR:
                        m_StencilOPFail = Gl.GL_DECR;
                    break;
                    case OpenGLStencilOP.GL_DECR_WRAP:
                        m_StencilOPFail = Gl.GL_DECR_WRAP;
                    break;
                    case OpenGLStencilOP.GL_INCR:
                        m_StencilOPFail = Gl.GL_INCR;
                    break;
                    case OpenGLStencilOP.GL_INCR_WRAP:
                        m_StencilOPFail = Gl.GL_INCR_WRAP;
                    break;
                    case OpenGLStencilOP.GL_INVERT: 
                        m_StencilOPFail = Gl.GL_INVERT;
                    break;
                    case OpenGLStencilOP.GL_KEEP:
                        m_StencilOPFail = Gl.GL_KEEP;
                    break;
                    case OpenGLStencilOP.GL_REPLACE:  
                        m_StencilOPFail = Gl.GL_REPLACE;
                    break;
                    case OpenGLStencilOP.GL_ZERO: 
                        m_StencilOPFail = Gl.GL_ZERO;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the operation for fragments that pass the stencil test but fail the depth test.
        /// </summary>
        public OpenGLStencilOP StencilOPZFail
        {
            set
            {
                switch(value)
                {
                    case OpenGLStencilOP.GL_DECR:
                        m_StencilOPZFail = Gl.GL_DECR;
                    break;
                    case OpenGLStencilOP.GL_DECR_WRAP:
                        m_StencilOPZFail = Gl.GL_DECR_WRAP;
                    break;
                    case OpenGLStencilOP.GL_INCR:
                        m_StencilOPZFail = Gl.GL_INCR;
                    break;
                    case OpenGLStencilOP.GL_INCR_WRAP:
                        m_StencilOPZFail = Gl.GL_INCR_WRAP;
                    break;
                    case OpenGLStencilOP.GL_INVERT: 
                        m_StencilOPZFail = Gl.GL_INVERT;
                    break;
                    case OpenGLStencilOP.GL_KEEP:
                        m_StencilOPZFail = Gl.GL_KEEP;
                    break;
                    case OpenGLStencilOP.GL_REPLACE:  
                        m_StencilOPZFail = Gl.GL_REPLACE;
                    break;
                    case OpenGLStencilOP.GL_ZERO: 
                        m_StencilOPZFail = Gl.GL_ZERO;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the operation for fragments that pass both the stencil and depth tests; this is the
        /// case that marks visible pixels.
        /// </summary>
        public OpenGLStencilOP StencilOPZPass
        {
            set
            {
                switch(value)
                {
                    case OpenGLStencilOP.GL_DECR:
                        m_StencilOPZPass = Gl.GL_DECR;
                    break;
                    case OpenGLStencilOP.GL_DECR_WRAP:
                        m_StencilOPZPass = Gl.GL_DECR_WRAP;
                    break;
                    case OpenGLStencilOP.GL_INCR:
                        m_StencilOPZPass = Gl.GL_INCR;
                    break;
                    case OpenGLStencilOP.GL_INCR_WRAP:
                        m_StencilOPZPass = Gl.GL_INCR_WRAP;
                    break;
                    case OpenGLStencilOP.GL_INVERT: 
                        m_StencilOPZPass = Gl.GL_INVERT;
                    break;
                    case OpenGLStencilOP.GL_KEEP:
                        m_StencilOPZPass = Gl.GL_KEEP;
                    break;
                    case OpenGLStencilOP.GL_REPLACE:  
                        m_StencilOPZPass = Gl.GL_REPLACE;
                    break;
                    case OpenGLStencilOP.GL_ZERO: 
                        m_StencilOPZPass = Gl.GL_ZERO;
                    break;
                }
            }
        }

        /// <summary>
        /// Prepares the marking pass: color writes are turned off, every fragment passes the
        /// stencil test, and fragments that also pass depth store 1. It does not change
        /// StencilTest, WriteToScencilBuffer or the two failure ops, so the caller must set those
        /// for marking to take effect.
        /// </summary>
        public void ActivateWriteToScencil()
        {
            WriteToColorBuffer = false;
            m_StencilFunction = Gl.GL_ALWAYS;
            StencilRef = 1;
            StencilMask = 1;
            m_StencilOPZPass = Gl.GL_REPLACE;
        }

        /// <summary>
        /// Prepares the pass that uses the mask: color writes are turned back on and only pixels
        /// whose stencil value is 1 pass. All three ops are GL_KEEP, so this pass never changes the
        /// stencil buffer.
        /// </summary>
        public void StencilReady()
        {
            WriteToColorBuffer = true;
            m_StencilFunction = Gl.GL_EQUAL;
            StencilRef = 1;
            StencilMask = 1;
            m_StencilOPFail = Gl.GL_KEEP;
            m_StencilOPZFail = Gl.GL_KEEP;
            m_StencilOPZPass = Gl.GL_KEEP;
        }

        /// <summary>
        /// Pushes every field to OpenGL in a fixed order on each call, so the resulting state does
        /// not depend on what was set before.
        /// </summary>
        public void SetRenderStates()
        {
            if (WriteToColorBuffer) Gl.glColorMask(true, true, true, true);
            else Gl.glColorMask(false, false, false, false);

            if (DepthTest) Gl.glEnable(Gl.GL_DEPTH_TEST);
            else Gl.glDisable(Gl.GL_DEPTH_TEST);

            if (WriteToDepthBuffer) Gl.glDepthMask(true);
            else Gl.glDepthMask(false);

            Gl.glDepthFunc(m_DepthFunction);

            // The stencil write mask is set before glClear because glClear changes only the
            // stencil bits that mask enables. GL_TRUE enables bit 0, which is the only bit used
            // when ref and mask are 1.
            if (ClearStencilBuffer)
            {
                Gl.glStencilMask(Gl.GL_TRUE);
                Gl.glClearStencil(0);
                Gl.glClear(Gl.GL_STENCIL_BUFFER_BIT);
            }
            

            if (Blending) Gl.glEnable(Gl.GL_BLEND);
            else Gl.glDisable(Gl.GL_BLEND);

            // The blend function is set even when blending is disabled. It has no effect until
            // GL_BLEND is enabled.
            Gl.glBlendFunc(Gl.GL_SRC_ALPHA, m_BlendingFunction);

            if (StencilTest) Gl.glEnable(Gl.GL_STENCIL_TEST);
            else Gl.glDisable(Gl.GL_STENCIL_TEST);

            // This replaces the write mask set for the clear above, so after the call stencil
            // writes follow WriteToScencilBuffer.
            if (WriteToScencilBuffer) Gl.glStencilMask(Gl.GL_TRUE);
            else Gl.glStencilMask(Gl.GL_FALSE);

            // The stencil function and ops are always sent, but they only affect drawing while
            // GL_STENCIL_TEST is enabled.
            Gl.glStencilFunc(m_StencilFunction, StencilRef, StencilMask);

            Gl.glStencilOp(m_StencilOPFail, m_StencilOPZFail, m_StencilOPZPass);
        }
    }
}
