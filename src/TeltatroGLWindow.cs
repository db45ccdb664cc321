/*
 * Wraps a WinForms window or a raw window handle in a WGL OpenGL context and draws a scene on it:
 * 2D objects, 3D objects kept in four lists, texts, cameras, skyboxes, fog and lights. A
 * constructor creates the context, applies GL defaults, hooks input events and then adds the
 * starting camera, texts and a 'Skybox' slot. A Run method then repeats, in a loop or on a timer,
 * CalcTime, Move or MovePhysix, an optional caller callback and Render. Key events fill KeysInput,
 * and Move turns buffered key presses into scene changes. Render draws a 3D pass, then a 2D
 * overlay, then swaps buffers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using Tao.OpenGl;
using Tao.Platform.Windows;

namespace Teltatro
{
    /// <summary>
    /// Owns one device context and one rendering context, and Dispose releases them. The static
    /// fields g_Inited and CreateStencilBuffer are shared by every instance.
    /// </summary>
    public class TeltatroGLWindow : IDisposable
    {
        /// <summary>
        /// Input object for getting Input 
        /// </summary>
        public JInput KeysInput;
        
        /// <summary>
        /// Init sets this, so only the first constructor in the process runs Init; later
        /// constructors call InitGL alone for their own context.
        /// </summary>
        private static bool g_Inited=false;
        /// <summary>
        /// Static, so each constructor overwrites it for all instances. SetGLWindow, SetGLWindow2
        /// and SetGLWindow3 read it to request one stencil bit, and Render reads it to decide
        /// whether to clear the stencil buffer.
        /// </summary>
        private static bool CreateStencilBuffer=false;

        /// <summary>
        /// Device context from GetDC. Render makes it current together with g_hRC every frame, and
        /// Dispose releases it.
        /// </summary>
        private nint g_hDC;
        private nint g_hRC;
        /// <summary>
        /// Window that g_hDC was taken from; Dispose hands this handle and g_hDC back to ReleaseDC.
        /// </summary>
        private nint g_WindowHandle;

        /// <summary>
        /// Its client size drives ResizeGL(object, EventArgs). The input window supplies the
        /// resize, key and mouse events, and the Form constructor uses one form for both roles.
        /// </summary>
        private System.Windows.Forms.Form g_RenderWindow;
        private System.Windows.Forms.Form g_DeviceInputEventWindow;

        //fuer Dock
        private System.Windows.Forms.UserControl g_RenderWindowUC;
        /// <summary>
        /// UserControl pair used by the docking constructor; ResizeGLUC reads the client size of
        /// g_RenderWindowUC.
        /// </summary>
        private System.Windows.Forms.UserControl g_DeviceInputEventWindowUC;

        /// <summary>
        /// Loop condition of every Run variant and of the timer ticks. Stop clears it, and so does
        /// Escape in Move or MovePhysix.
        /// </summary>
        private bool g_run=false;
        /// <summary>
        /// While false, Run, RunWithPhysix and the timer ticks only pump events. The Run2 variants
        /// ignore it. Only the Form constructor ties it to window activation.
        /// </summary>
        private bool g_active=true;
        // 1== Both
        // 2== twod
        // 3== threed
        private int g_Mode =1;
        /// <summary>
        /// The pass being drawn, 2 or 3, from which ResizeGL picks the projection. It starts at 2,
        /// so the first ResizeGL in a constructor sets the pixel-space 2D projection.
        /// </summary>
        private int g_ModeCur=2;
        /// <summary>
        /// Margins in pixels passed to AdjustToScreen and to both coordinate conversions for the 2D
        /// overlay.
        /// </summary>
        private int g_BorderX=40;
        private int g_BorderY=20;

        /// <summary>
        /// Vertical field of view in degrees for gluPerspective; the FOV keys change it by 10 per
        /// press.
        /// </summary>
        public float g_FOV=90;
        public float g_NearClippintPlane=1.0f;
        /// <summary>
        /// Far clipping distance. The Skybox setter also builds the sky geometry from half of it,
        /// 2500 with the default.
        /// </summary>
        public float g_FarClippintPlane=5000f;

        /// <summary>
        /// Time of the last measured frame. It starts at construction time, so the first CalcTime
        /// measures from construction.
        /// </summary>
        private DateTime g_Time=System.DateTime.Now;
        public int g_dTime;
        /// <summary>
        /// Frames per second, derived in CalcTime from whole milliseconds by integer division.
        /// </summary>
        public float g_FPS;
        public int g_Width,g_Height;

        /// <summary>
        /// 2D texts drawn in the overlay pass. The corner and message texts made by InitCommon live
        /// here, and their indices are kept in TextLD, TextRD, TextLU, TextRU and TextMessage.
        /// </summary>
        public JStrongArrayG<JText> g_TextObjects2D = new JStrongArrayG<JText>();
        public JStrongArrayG<JText> g_TextObjects3D = new JStrongArrayG<JText>();
        /// <summary>
        /// Indices of the corner texts. They stay -1 until InitCommon adds the texts, which lets
        /// ResizeGL skip repositioning texts that do not exist yet.
        /// </summary>
        public long TextLD=-1,TextRD=-1,TextLU=-1,TextRU=-1;
        public bool g_ShowText=false;
        public long TextMessage=-1;
        /// <summary>
        /// Clears the message text when it fires; PostMessage restarts it with the wanted duration.
        /// </summary>
        Timer TextMessageTimer=new Timer();

        /// <summary>
        /// Cameras used as JCamera, indexed by g_CamCur. Render and Move index it directly, so it
        /// must hold at least one camera.
        /// </summary>
        public ArrayList g_Cameras = new ArrayList();
        public int Camera0,Camera1;
        public int g_CamCur=0;

        /// <summary>
        /// Applied before the 3D objects are drawn and again after the extra render passes, so the
        /// state set by one pass does not carry into later drawing.
        /// </summary>
        public RenderStates DefaultRenderStates;
        public JBox TeltatroCotrolBB;

        // Boundaries of all two dim Objects
        MinCheck MinX=new MinCheck();
        /// <summary>
        /// Running minimum and maximum of the 2D object bounds. AddGeoObject2D widens them, and the
        /// 2D pass of Render overwrites them through the two bound properties.
        /// </summary>
        MinCheck MinY=new MinCheck();
        MaxCheck MaxX=new MaxCheck();
        MaxCheck MaxY=new MaxCheck();
        /// <summary>
        /// 2D objects drawn in the overlay, sorted again every frame. Removing one by index leaves
        /// a null slot, which Render skips.
        /// </summary>
        public JStrongArrayG<GeoObject2D> m_GeoObjects2D = new JStrongArrayG<GeoObject2D>();

        /// <summary>
        /// Lower-left corner of the 2D bounds. Each axis falls back to float.MaxValue until its
        /// tracker has had at least one Check call, so a window with no 2D objects yields
        /// (MaxValue, MaxValue).
        /// </summary>
        public JPoint2D g_Objects2DPMin
        {
            get
            {
                JPoint2D Res=new JPoint2D(float.MaxValue,float.MaxValue);
                if(MinX.GetCheckCalls()>0) Res.x=(float)MinX.GetMinVal();
                if(MinY.GetCheckCalls()>0) Res.y=(float)MinY.GetMinVal();

                return Res;
            }
            set
            {
                // Overwrites the tracked minimum directly; Render uses this to replace the bounds
                // with those of the objects present this frame.
                MinX.SetMinVal(value.x);
                MinY.SetMinVal(value.y);
            }
        }

        /// <summary>
        /// Upper-right corner of the 2D bounds, falling back per axis to float.MinValue. With no
        /// objects the minimum is therefore larger than the maximum.
        /// </summary>
        public JPoint2D g_Objects2DPMax
        {
            get
            {
                JPoint2D Res=new JPoint2D(float.MinValue,float.MinValue);
                if(MaxX.GetCheckCalls()>0) Res.x=(float)MaxX.GetMaxVal();
                if(MaxY.GetCheckCalls()>0) Res.y=(float)MaxY.GetMaxVal();

                return Res;
            }
            set
            {
                MaxX.SetMaxVal(value.x);
                MaxY.SetMaxVal(value.y);
            }
        }

        /// <summary>
        /// 3D objects in four lists chosen by XuWorldObjectType. Move transforms the last three
        /// every frame. The plain fixed list is not transformed there, except that its 'Skybox'
        /// entry is repositioned while auto-move is on.
        /// </summary>
        private JStrongArrayG<GeoObject3D> m_FixedObjects3D = new JStrongArrayG<GeoObject3D>();
        private JStrongArrayG<GeoObject3D> m_FixedObjects3D2 = new JStrongArrayG<GeoObject3D>();
        private JStrongArrayG<GeoObject3D> m_MoveObjects3D = new JStrongArrayG<GeoObject3D>();
        private JStrongArrayG<GeoObject3D> m_MoveObjects3D2 = new JStrongArrayG<GeoObject3D>();

        /// <summary>
        /// A second set of 2D and 3D lists holding the Jd types. Render draws them after the
        /// matching GeoObject lists. ReplaceJdGeoObject3D marks each 3D entry as moving or fixed
        /// according to its list.
        /// </summary>
        public JStrongArrayG<JdGeoObject2D> m_dGeoObjects2D = new JStrongArrayG<JdGeoObject2D>();
        public JStrongArrayG<JdGeoObject3D> m_dFixedObjects3D = new JStrongArrayG<JdGeoObject3D>();
        public JStrongArrayG<JdGeoObject3D> m_dFixedObjects3D2 = new JStrongArrayG<JdGeoObject3D>();
        public JStrongArrayG<JdGeoObject3D> m_dMoveObjects3D = new JStrongArrayG<JdGeoObject3D>();
        public JStrongArrayG<JdGeoObject3D> m_dMoveObjects3D2 = new JStrongArrayG<JdGeoObject3D>();

        /// <summary>
        /// Extra passes drawn after all 3D objects, each with its own render states and object
        /// list.
        /// </summary>
        public List<RenderPass> RenderPasses = new List<RenderPass>();

        //fogstuff
        Timer FogTimer=new Timer();
        /// <summary>
        /// Toggled by KeyMovSkyBox. While on, Move recentres the 'Skybox' object on the current
        /// camera every frame.
        /// </summary>
        private bool g_AutoMoveSkybox=false;
        
        //Skyboxes
        private List<SkyBoxInfo> g_Skyboxes=new List<SkyBoxInfo>();
        /// <summary>
        /// Index into g_Skyboxes, or -1 for none. The Skybox setter wraps any value into the range
        /// -1 to Count-1.
        /// </summary>
        private int g_CurrentSkybox=-1;

	    // Hintergrundfarbe.
        public JColor ClearColor=new JColor(0,0,0,0);

		// Licht.
		public bool g_LightEnabled=false;

		/// <summary>
		/// When lighting is on, Render passes each light its position i in this array through
		/// SetLight(i).
		/// </summary>
		public JStrongArrayG<JLightSource> Lights=new JStrongArrayG<JLightSource>();

        /// <summary>
        /// Default key bindings. SetKeys replaces them, DisableStdKeys sets them to Keys.None, and
        /// SetStdKeys restores these values. Escape and F8 are checked directly in Move and are not
        /// part of this set.
        /// </summary>
        private Keys KeyCamsBwd=Keys.F1;
        private Keys KeyCamsFwd=Keys.F2;
        private Keys KeySkyboxBwd=Keys.F3;
        private Keys KeySkyboxFwd=Keys.F4;
        private Keys KeyTextOnOff=Keys.F5;
        private Keys KeyLightOnOff=Keys.F6;
        private Keys KeyFogOnOff=Keys.F7;
        private Keys KeyFOVBwd=Keys.F9;
        private Keys KeyFOVFwd=Keys.F10;
        private Keys KeyMovSkyBox=Keys.F11;
        private Keys KeyTeltatroControl=Keys.F12;

        /// <summary>
        /// When set and the 3D pass is drawn, ResizeGL uses an orthographic projection fitted from
        /// the Wanted planes instead of gluPerspective.
        /// </summary>
        private bool UseOrthogonalProjection=false;
        /// <summary>
        /// The planes actually applied. ResizeGL writes them after widening the Wanted rectangle to
        /// the window's aspect ratio.
        /// </summary>
        public float OrthogonalLeftClippingPlane=-100f;
        public float OrthogonalRightClippingPlane=100f;
        public float OrthogonalUpClippingPlane=100f;
        public float OrthogonalDownClippingPlane=-100f;
        /// <summary>
        /// Rectangle requested through EnableOrthogonalProjection.
        /// </summary>
        private float WantedOrthogonalLeftClippingPlane=-100f;
        private float WantedOrthogonalRightClippingPlane=100f;
        private float WantedOrthogonalUpClippingPlane=100f;
        private float WantedOrthogonalDownClippingPlane=-100f;

        public bool CreateStdCamsUp=true;
        public bool CreateStdCamsDown=true;
        public bool StdCamsStatic=true;
        ///////////////////////////////////////////////////////////////////
        // Deligate...
        public delegate void FMouseClickedEventHandler(object sender, FMouseEvent e);

        // ...and event.
        public event FMouseClickedEventHandler FMouseClicked;

        /// <summary>
        /// Raises FMouseClicked only when at least one handler is attached.
        /// </summary>
        protected void OnFMouseClicked(object sender, FMouseEvent e)
        {
            if (FMouseClicked != null)
                FMouseClicked(sender, e);
        }
        ///////////////////////////////////////////////////////////////////

        public void Stop()
        {
            // A blocking Run variant leaves its loop after the current iteration; the timed
            // variants stop their timer on the next tick.
            g_run=false;
        }

        /// <summary>
        /// While false, Run, RunWithPhysix and the timer ticks skip CalcTime, Move and Render. The
        /// Run2 variants ignore it.
        /// </summary>
        public bool Active
        {
            get{return g_active;}
            set{g_active=value;}
        }

        /// <summary>
        /// 1 draws the 3D pass followed by the 2D overlay, 2 only the 2D pass and 3 only the 3D
        /// pass. Any other value draws nothing, but Render still clears and swaps.
        /// </summary>
        public int Mode
        {
            get{return g_Mode;}
            set{g_Mode=value;}
        }

        /// <summary>
        /// Milliseconds between the last two measured frames, as computed by CalcTime.
        /// </summary>
        public int dTime
        {
            get{return g_dTime;}
        }

        //__________________________________________________________
        
        public void Constructor2(System.Windows.Forms.Form RenderWindow, System.Windows.Forms.Form DeviceInputEventWindow)
        {
            // Binds the given forms and creates the GL context on the render form. InitGL runs
            // directly, and g_Inited is neither checked nor set. InitCommon is not called, so this
            // method adds no cameras, texts or skybox slot.
            g_RenderWindow=RenderWindow;
            g_DeviceInputEventWindow=DeviceInputEventWindow;
            SetGLWindow(RenderWindow,out g_hDC,out g_hRC);
            InitGL(CreateStencilBuffer);
            // A resize of the input window resizes GL from the render window's client area.
            DeviceInputEventWindow.Resize+=new EventHandler(ResizeGL);
            DeviceInputEventWindow.KeyDown+=new KeyEventHandler (KeyDown);
            DeviceInputEventWindow.KeyUp+=new KeyEventHandler (KeyUp);

	        DeviceInputEventWindow.MouseClick+=new MouseEventHandler(DeviceInputEventWindow_MouseClick);

            // Tell OpenGL how wide the visible area is.
            ResizeGL(RenderWindow.Width,RenderWindow.Height);
            KeysInput=new JInput();
        }

        /// <summary>
        /// Form-pair constructor. The context must be created and current before Init or InitGL
        /// runs, because their GL calls act on whichever context is current.
        /// </summary>
        public TeltatroGLWindow(System.Windows.Forms.Form RenderWindow,System.Windows.Forms.Form DeviceInputEventWindow, bool CreateStencilBuf, bool CreateAccumulationBuffer)
        {
            // Set Flags
            CreateStencilBuffer=CreateStencilBuf;
            
            // The stencil flag is stored first because SetGLWindow reads it when it builds the
            // pixel format.
            g_RenderWindow=RenderWindow;
            g_DeviceInputEventWindow=DeviceInputEventWindow;
            // Creates the device and rendering contexts into the fields and makes them current on
            // this thread.
            SetGLWindow(RenderWindow,out g_hDC,out g_hRC);

            // Init Static thingies, and the GL state of this window's context
            if(!g_Inited) Init();
            else InitGL(CreateStencilBuffer);

            // Input comes from the second form: resizes query the render form, key events update
            // KeysInput and clicks raise FMouseClicked.
            DeviceInputEventWindow.Resize+=new EventHandler(ResizeGL);
            DeviceInputEventWindow.KeyDown+=new KeyEventHandler (KeyDown);
            DeviceInputEventWindow.KeyUp+=new KeyEventHandler (KeyUp);
            DeviceInputEventWindow.MouseClick+=new MouseEventHandler(DeviceInputEventWindow_MouseClick);

            // Tell OpenGL how wide the visible area is.
            ResizeGL(RenderWindow.Width,RenderWindow.Height);

            // Runs after ResizeGL, whose text repositioning was skipped because the text indices
            // were still -1. The texts created here are therefore placed from the real g_Width and
            // g_Height.
            InitCommon();
        }
        
        //für Dock
        public TeltatroGLWindow(System.Windows.Forms.UserControl RenderWindow,System.Windows.Forms.UserControl DeviceInputEventWindow, bool CreateStencilBuf, bool CreateAccumulationBuffer)
        {
            // Set Flags
            CreateStencilBuffer=CreateStencilBuf;
            
            // Docking variant. It follows the same order as the Form constructor, but the context
            // comes from SetGLWindow3 and resizes go through ResizeGLUC.
            g_RenderWindowUC=RenderWindow;
            g_DeviceInputEventWindowUC=DeviceInputEventWindow;
            SetGLWindow3(RenderWindow,out g_hDC,out g_hRC);

            // Init Static thingies, and the GL state of this window's context
            if(!g_Inited) Init();
            else InitGL(CreateStencilBuffer);

            DeviceInputEventWindow.Resize+=new EventHandler(ResizeGLUC);
            DeviceInputEventWindow.KeyDown+=new KeyEventHandler (KeyDown);
            DeviceInputEventWindow.KeyUp+=new KeyEventHandler (KeyUp);
            DeviceInputEventWindow.MouseClick+=new MouseEventHandler(DeviceInputEventWindow_MouseClick);

            // Tell OpenGL how wide the visible area is.
            ResizeGL(RenderWindow.Width,RenderWindow.Height);

            InitCommon();
        }

        /// <summary>
        /// Raw-handle variant. No window object is kept and no input or resize events are hooked.
        /// The caller must call ResizeGL(int, int) when the size changes, and this class feeds no
        /// key events into KeysInput.
        /// </summary>
        public TeltatroGLWindow(nint RenderWindowHandle, int Width, int Height, bool CreateStencilBuf, bool CreateAccumulationBuffer)
        {
            // Set Flags
            CreateStencilBuffer=CreateStencilBuf;
            
            SetGLWindow2(RenderWindowHandle,out g_hDC,out g_hRC);

            // Init Static thingies, and the GL state of this window's context
            if(!g_Inited) Init();
            else InitGL(CreateStencilBuffer);

            // Tell OpenGL how wide the visible area is.
            ResizeGL(Width,Height);

            InitCommon();
        }

        /// <summary>
        /// Creates its own form, shows it, places it under Parent and sizes it. That one form
        /// serves as both render window and input window.
        /// </summary>
        public TeltatroGLWindow(int Width, int Height, string Name, System.Windows.Forms.Control Parent, bool CreateStencilBuf, bool CreateAccumulationBuffer)
        {
            // Set Flags
            CreateStencilBuffer=CreateStencilBuf;
            
            g_RenderWindow=new Form();
            g_RenderWindow.Text=Name;
            g_RenderWindow.Show();
            g_RenderWindow.Parent=Parent;
            g_RenderWindow.Size=new Size(Width,Height);
            
            g_DeviceInputEventWindow=g_RenderWindow;

            SetGLWindow(g_RenderWindow,out g_hDC,out g_hRC);

            // Init Static thingies, and the GL state of this window's context
            if(!g_Inited) Init();
            else InitGL(CreateStencilBuffer);

            // Only this constructor follows activation. Losing focus pauses rendering and clears
            // the key states; regaining focus resumes rendering.
            g_DeviceInputEventWindow.Activated += new EventHandler(Activate);
            g_DeviceInputEventWindow.Deactivate += new EventHandler(Deactivate);
            g_DeviceInputEventWindow.Resize += new EventHandler(ResizeGL);
            g_DeviceInputEventWindow.KeyDown += new KeyEventHandler (KeyDown);
            g_DeviceInputEventWindow.KeyUp += new KeyEventHandler (KeyUp);
            g_DeviceInputEventWindow.MouseClick += new MouseEventHandler(DeviceInputEventWindow_MouseClick);
            
            // Tell OpenGL how wide the visible area is.
            
            ResizeGL(Width,Height);

            InitCommon();
        }

        /// <summary>
        /// Process-wide setup run by the first constructor. It sets the J logging flags, applies
        /// the GL defaults to the current context, initialises GLUT and then marks g_Inited so
        /// later windows skip this method.
        /// </summary>
        public static void Init()
        {
	        J.Inited=true;
	        J.WriteToFile=false;
	        J.WriteToConsole=false;
	
	        InitGL(CreateStencilBuffer);
	        Tao.FreeGlut.Glut.glutInit();
            
            g_Inited=true;
        }

        /// <summary>
        /// Per-instance setup. It needs an existing context and the size already stored by
        /// ResizeGL.
        /// </summary>
        private void InitCommon()
        {
            JSearchPaths.AddSearchDir("TextureDir_USB-Stick","J:\\EigeneProgramme\\Teltatro\\Teltatro\\PICS\\Skyboxes");
            JSearchPaths.AddSearchDir("PICS_USB-Stick","J:\\EigeneProgramme\\Teltatro\\Teltatro\\PICS\\");
            JSearchPaths.AddSearchDir("Astro_USB-Stick","J:\\EigeneProgramme\\Teltatro\\Teltatro\\PICS\\Astro");
            JSearchPaths.AddSearchDir("Terraines","J:\\EigeneProgramme\\Teltatro\\Teltatro\\Terraine");
            
            //default render states:
            DefaultRenderStates = new RenderStates();
            // Defaults for 3D drawing: no blending, depth testing and depth writes on, no stencil
            // and no lighting. Render applies them before the 3D objects every frame.
            DefaultRenderStates.Blending=false;
            DefaultRenderStates.DepthTest=true;
            DefaultRenderStates.StencilTest=false;
            DefaultRenderStates.UseLightning=false;
            DefaultRenderStates.WriteToDepthBuffer=true;
            DefaultRenderStates.WriteToScencilBuffer=false;

            KeysInput=new JInput();

            //cams:
            MovCam cam=new MovCam(new JPoint(25,10,60),180,0,0,this);
            // ArrayList.Add returns the new index, 0 on a fresh window. Camera0 therefore names
            // the starting camera, which is the one g_CamCur selects.
            Camera0 = g_Cameras.Add(cam);
            
            //skybox
            GeoObject3D g = new GeoObject3D("Skybox");
            // Reserves an empty object named 'Skybox' in the fixed list. The Skybox setter
            // replaces it by that name, and Move fetches it by that name.
            AddGeoObject3D("Skybox",g,XuWorldObjectType.FixedObject);

	        // Once the fog key has started the timer, the fog changes to a random colour every 6
	        // seconds.
	        FogTimer.Interval = 6000;
            FogTimer.Tick += new EventHandler(FogTimer_Tick);

            //text stuff
            JText leftUpText = new JText("",new JPoint2D(10,g_Height-20),System.Drawing.Color.White,
                                 JTEXT_FONTS.GLUT_BITMAP_HELVETICA_10);
            // Each Add returns the index kept in a Text field. The corner texts start empty, 10 or
            // g_Width-200 pixels from the left and 20 pixels from the bottom or top edge in the
            // y-up 2D projection.
            TextLU=g_TextObjects2D.Add(leftUpText);

            JText rightUpText = new JText("",new JPoint2D(g_Width-200,20),System.Drawing.Color.White,
                                 JTEXT_FONTS.GLUT_BITMAP_HELVETICA_10);
            TextRU=g_TextObjects2D.Add(rightUpText);

            JText leftDownText = new JText("",new JPoint2D(10,20),System.Drawing.Color.White,
                                 JTEXT_FONTS.GLUT_BITMAP_HELVETICA_10);
            TextLD=g_TextObjects2D.Add(leftDownText);

            JText rightDownText = new JText("",new JPoint2D(g_Width-200,g_Height-20),System.Drawing.Color.White,
                                 JTEXT_FONTS.GLUT_BITMAP_HELVETICA_10);
            TextRD=g_TextObjects2D.Add(rightDownText);

            // The message text sits 50 pixels left of mid-width and 40 pixels below the top, e.g.
            // at (350, 560) in an 800x600 window.
            JText messageText = new JText("",new JPoint2D(g_Width/2-50,g_Height-40),System.Drawing.Color.Green,
                                 JTEXT_FONTS.GLUT_BITMAP_HELVETICA_18);
            TextMessage=g_TextObjects2D.Add(messageText);
            // Default display time of 3 seconds; PostMessage sets its own interval for each
            // message.
            TextMessageTimer.Interval=3000;
            TextMessageTimer.Tick += new EventHandler(TextMessageTimer_Tick);
        }

        /// <summary>
        /// Sets fixed-function defaults on whichever context is current when called. These are a
        /// black clear colour, 2D texturing with edge clamping on the bound texture, colour and
        /// vertex arrays enabled, smooth shading, a LEQUAL depth test and alpha blending.
        /// </summary>
        private static void InitGL(bool CreateStencilBuffer)
        {
            //Setup OpenGl:
            J.LOG("!InitGL!");
            Gl.glClearColor(0,0,0,0);

            Gl.glEnable(Gl.GL_TEXTURE_2D);
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D,Gl.GL_TEXTURE_WRAP_S,Gl.GL_CLAMP_TO_EDGE);
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D,Gl.GL_TEXTURE_WRAP_T,Gl.GL_CLAMP_TO_EDGE);
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D,Gl.GL_TEXTURE_WRAP_R,Gl.GL_CLAMP_TO_EDGE);

            Gl.glEnableClientState(Gl.GL_COLOR_ARRAY);
            Gl.glEnableClientState(Gl.GL_VERTEX_ARRAY);
            Gl.glDisableClientState(Gl.GL_TEXTURE_COORD_ARRAY);
            Gl.glDisableClientState(Gl.GL_NORMAL_ARRAY);
            Gl.glDisableClientState(Gl.GL_INDEX_ARRAY);
            Gl.glDisableClientState(Gl.GL_EDGE_FLAG_ARRAY);

            Gl.glShadeModel(Gl.GL_SMOOTH);
            Gl.glClearDepth(1.0f);

            Gl.glEnable(Gl.GL_DEPTH_TEST);
            // LEQUAL lets a fragment at exactly the stored depth pass, so an object drawn again at
            // the same depth, e.g. by a render pass, still shows.
            Gl.glDepthFunc(Gl.GL_LEQUAL);

            Gl.glHint(Gl.GL_PERSPECTIVE_CORRECTION_HINT, Gl.GL_NICEST);
            Gl.glClearStencil(0);
            
            // Reloads the Tao GL entry points now that a context is current, so extension
            // functions resolve for it.
            Gl.ReloadFunctions();	
            
	        // Alpha blending gives source*alpha + destination*(1-alpha); e.g. alpha 0.25 keeps 75%
	        // of what was already drawn.
	        Gl.glEnable(Gl.GL_BLEND);
	        Gl.glBlendFunc(Gl.GL_SRC_ALPHA,Gl.GL_ONE_MINUS_SRC_ALPHA);
        }

        /// <summary>
        /// Makes this context current, deletes it and releases the device context against
        /// g_WindowHandle. The instance has no context afterwards.
        /// </summary>
        public void Dispose()
        {
            Wgl.wglMakeCurrent(g_hDC,g_hRC);
            Wgl.wglDeleteContext(g_hRC);
            User.ReleaseDC(g_WindowHandle,g_hDC);
        }

        /// <summary>
        /// Only records the wanted rectangle. ResizeGL fits it to the window aspect on its next
        /// call, which Render makes during every 3D pass.
        /// </summary>
        public void EnableOrthogonalProjection(float Left, float Right, float Up, float Down)
        {
            UseOrthogonalProjection=true;

            WantedOrthogonalLeftClippingPlane=Left;
            WantedOrthogonalRightClippingPlane=Right;
            WantedOrthogonalUpClippingPlane=Up;
            WantedOrthogonalDownClippingPlane=Down;
        }

        public void DisableOrthogonalProjection()
        {
            UseOrthogonalProjection=false;
        }

		/// <summary>
		/// Only sets the flag; Render enables GL_LIGHTING and sets up every entry of Lights on its
		/// next 3D pass.
		/// </summary>
		public void EnableLight()
		{
			g_LightEnabled=true;
		}

		/// <summary>
		/// Also switches off GL lights 0 to 7, so lights enabled in an earlier frame do not stay on
		/// in the GL state.
		/// </summary>
		public void DisableLight()
		{
			g_LightEnabled=false;
			Gl.glDisable(Gl.GL_LIGHT0);
			Gl.glDisable(Gl.GL_LIGHT1);
			Gl.glDisable(Gl.GL_LIGHT2);
			Gl.glDisable(Gl.GL_LIGHT3);
			Gl.glDisable(Gl.GL_LIGHT4);
			Gl.glDisable(Gl.GL_LIGHT5);
			Gl.glDisable(Gl.GL_LIGHT6);
			Gl.glDisable(Gl.GL_LIGHT7);
		}

        /// <summary>
        /// With colour material on, the current colour drives material properties under lighting.
        /// </summary>
        public void EnableColorMaterial()
        {
	        Gl.glEnable(Gl.GL_COLOR_MATERIAL);
        }

        public void DisableColorMaterial()
        {
	        Gl.glDisable(Gl.GL_COLOR_MATERIAL);
        }

        /// <summary>
        /// Sets fog colour, start distance, end distance and mode on the current context. A FogType
        /// other than the three handled keeps the previous mode. Fog shows only while EnableFog is
        /// in effect.
        /// </summary>
        public void SetFog(JColor Color, float Begin, float End, FogType Fogtype)
        {
            float[] fogColor;
            fogColor = new float[4]{Color.Red, Color.Green, Color.Blue, Color.Alpha};
	        Gl.glFogfv(Gl.GL_FOG_COLOR,fogColor);

            Gl.glFogf(Gl.GL_FOG_START,Begin);
            Gl.glFogf(Gl.GL_FOG_END,End);
            
            if(Fogtype==FogType.Linear) Gl.glFogi(Gl.GL_FOG_MODE,Gl.GL_LINEAR);
            else if(Fogtype==FogType.Exp) Gl.glFogi(Gl.GL_FOG_MODE,Gl.GL_EXP);
            else if(Fogtype==FogType.Exp2) Gl.glFogi(Gl.GL_FOG_MODE,Gl.GL_EXP2);
        }

        public void EnableFog()
        {
            Gl.glEnable(Gl.GL_FOG);
        }

        public void DisableFog()
        {
            Gl.glDisable(Gl.GL_FOG);
        }

        /// <summary>
        /// State of the fog key cycle, advanced once per press in Move.
        /// </summary>
        private FogMode g_FogMode=FogMode.Off;

        /// <summary>
        /// Runs on every FogTimer tick. It sets linear fog from 5 to 990 units in a random colour
        /// and ends with fog enabled.
        /// </summary>
        private void FogTimer_Tick(object sender, EventArgs e)
        {
            //Fog:
	        switch (1)
	        {
	            case 1:
		            // change fog color;
		            JColor FogColor = JColor.RandomColor();
                    SetFog(FogColor,5.0f,990.0f,FogType.Linear);
		            break;
	            case 2:
		            SetFog(JColor.RandomColor(), 5.0f, 990.0f,FogType.Exp);
		            break;
	            case 3:
		            SetFog(JColor.RandomColor(), 5.0f, 990.0f,FogType.Exp2);
		            break;
	        }
            // Disabling and then enabling leaves fog on, whatever its state before the tick.
            DisableFog();
            EnableFog();
        }

        /// <summary>
        /// Builds a skybox description from a path prefix and the given maximum texture
        /// coordinates. The entry is appended only when SkyBoxInfo reports that it exists, so a
        /// missing set never enters the skybox cycle.
        /// </summary>
        public void AddSkyBox(string Path, float MaxTexValueX, float MaxTexValueY)
        {
	        SkyBoxInfo NewSkybox = new SkyBoxInfo(Path,false,MaxTexValueX,MaxTexValueY);

	        if (NewSkybox.Exists)
	        {
	        	g_Skyboxes.Add(NewSkybox);
	        }
        }

        /// <summary>
        /// Same as AddSkyBox but flags the entry as a floor; the Skybox setter then reports it as
        /// 'Floor:' instead of 'Skybox:'.
        /// </summary>
        public void AddFloor(string Path, float MaxTexValueX, float MaxTexValueY)
        {
	        SkyBoxInfo NewSkybox = new SkyBoxInfo(Path,true,MaxTexValueX,MaxTexValueY);

	        if (NewSkybox.Exists)
	        {
	        	g_Skyboxes.Add(NewSkybox);
	        }
        }

        /// <summary>
        /// The setter wraps through -1 (none) and every stored entry. With 3 entries, 2+1 becomes
        /// -1, and -1-1, which is -2, becomes 2. With no entries stored, every value ends at -1.
        /// </summary>
        public int Skybox
        {
            get { return g_CurrentSkybox;}
            set
            {
	            SkyBoxInfo si=new SkyBoxInfo("",false,0,0);
	            if(value < -1) g_CurrentSkybox = g_Skyboxes.Count - 1;
                else if(value >= g_Skyboxes.Count) g_CurrentSkybox = -1;
                else g_CurrentSkybox = value;
	            if(g_CurrentSkybox==-1) PostMessage("No Skybox",3);
                else
                {
		            // Reads back through the getter, which returns the g_CurrentSkybox value just
		            // set.
		            si=g_Skyboxes[Skybox];
		            if(si.IsFloor == false) PostMessage("Skybox: "+si.Name,3);
		            else PostMessage("Floor: "+si.Name,3);
                }
                // The 'Skybox' slot is replaced on every set: with an empty object for none, or
                // with geometry built from half the far clipping distance. The slot reserved in
                // InitCommon therefore stays present.
                if(g_CurrentSkybox==-1)
                {
                    ReplaceGeoObject3D("Skybox",new GeoObject3D("Skybox"),XuWorldObjectType.FixedObject);
                }
                else ReplaceGeoObject3D("Skybox",si.ToGeoObject3D(g_FarClippintPlane/2),XuWorldObjectType.FixedObject);
            }
        }

        //---------------------------------------------------------------------------------------
		public void SetGLWindow(Form form, out nint hDC, out nint hRC)
		{
			//The number of bits per pixel, including alpha.
			int bpp=32;

			// Describes the wanted pixel format: 32-bit RGBA colour, double buffering, a 16-bit
			// depth buffer, and one stencil bit when CreateStencilBuffer is set. Channel sizes of
			// zero leave the split of the colour bits to the driver.
			Gdi.PIXELFORMATDESCRIPTOR pfd;

			pfd=new Gdi.PIXELFORMATDESCRIPTOR();
			pfd.nSize=(short)System.Runtime.InteropServices.Marshal.SizeOf(pfd);
			pfd.nVersion=1;
            pfd.dwFlags=Gdi.PFD_DRAW_TO_WINDOW |
						Gdi.PFD_SUPPORT_OPENGL |
						Gdi.PFD_DOUBLEBUFFER;
			pfd.iPixelType=Gdi.PFD_TYPE_RGBA;
			pfd.cColorBits=(byte)bpp;

			pfd.cRedBits=0;
			pfd.cRedShift=0;
			pfd.cGreenBits=0;
			pfd.cGreenShift=0;
			pfd.cBlueBits=0;
			pfd.cBlueShift=0;
			pfd.cAlphaBits=0;
			pfd.cAlphaShift=0;
			pfd.cAccumBits=0;
			pfd.cAccumRedBits=0;
			pfd.cAccumGreenBits=0;
			pfd.cAccumBlueBits=0;
			pfd.cAccumAlphaBits=0;

			//Zbuffer
			pfd.cDepthBits=16;

			//Scencilbuffer
			pfd.cStencilBits=0;
			// CreateStencilBuffer must already hold the wanted value here; the constructors assign
			// it before calling this method.
			if(CreateStencilBuffer==true) pfd.cStencilBits=1;
			
            pfd.cAuxBuffers=0;
			pfd.iLayerType=Gdi.PFD_MAIN_PLANE;
			pfd.bReserved=0;
			pfd.dwLayerMask=0;
			pfd.dwVisibleMask=0;
			pfd.dwDamageMask=0;

			// The steps depend on each other in this order: get the DC, choose a matching format,
			// set it on the DC, create the context from that DC, make it current. Any failure is
			// rethrown as a plain Exception that carries only the message.
			try
			{
				// Stored before GetDC, so Dispose releases the DC against this same window.
				g_WindowHandle = form.Handle;
                hDC = User.GetDC(form.Handle);
				if (hDC == IntPtr.Zero)
					throw new Exception("Can't Create A GL Device Context.");

				int pixelFormat = Gdi.ChoosePixelFormat(hDC, ref pfd);
				if (pixelFormat == 0)
					throw new Exception("Can't Find A Suitable PixelFormat.");

				bool success = Gdi.SetPixelFormat(hDC, pixelFormat, ref pfd);
				if (!success)
                    throw new Exception("Can't Set The PixelFormat.");

	            hRC = Wgl.wglCreateContext(hDC);
				if (hRC == IntPtr.Zero)
					throw new Exception("Can't Create A GL Rendering Context.");

                // The new context becomes current for the calling thread, so the GL calls that
                // follow in the constructor act on it.
                success=Wgl.wglMakeCurrent(hDC,hRC);

                if (!success)
                    throw new Exception("Can't Activate The GL Rendering Context.");
			}
			catch(Exception e)
			{
				throw new Exception(e.Message);
			}
		}
        
		/// <summary>
		/// Same pixel format and context steps as SetGLWindow, here for a raw window handle.
		/// </summary>
		public void SetGLWindow2(nint WindowHandle, out nint hDC, out nint hRC)
		{
            g_WindowHandle=WindowHandle;
			//The number of bits per pixel, including alpha.
            int bpp=32;

			Gdi.PIXELFORMATDESCRIPTOR pfd;

			pfd=new Gdi.PIXELFORMATDESCRIPTOR();
			pfd.nSize=(short)System.Runtime.InteropServices.Marshal.SizeOf(pfd);
			pfd.nVersion=1;
            pfd.dwFlags=Gdi.PFD_DRAW_TO_WINDOW |
						Gdi.PFD_SUPPORT_OPENGL |
						Gdi.PFD_DOUBLEBUFFER;
			pfd.iPixelType=Gdi.PFD_TYPE_RGBA;
			pfd.cColorBits=(byte)bpp;

			pfd.cRedBits=0;
			pfd.cRedShift=0;
			pfd.cGreenBits=0;
			pfd.cGreenShift=0;
			pfd.cBlueBits=0;
			pfd.cBlueShift=0;
			pfd.cAlphaBits=0;
			pfd.cAlphaShift=0;
			pfd.cAccumBits=0;
			pfd.cAccumRedBits=0;
			pfd.cAccumGreenBits=0;
			pfd.cAccumBlueBits=0;
			pfd.cAccumAlphaBits=0;

			//Zbuffer
			pfd.cDepthBits=16;

			//Scencilbuffer
			pfd.cStencilBits=0;
			if(CreateStencilBuffer==true) pfd.cStencilBits=1;
			
            pfd.cAuxBuffers=0;
			pfd.iLayerType=Gdi.PFD_MAIN_PLANE;
			pfd.bReserved=0;
			pfd.dwLayerMask=0;
			pfd.dwVisibleMask=0;
			pfd.dwDamageMask=0;

			try
			{
                hDC = User.GetDC(WindowHandle);
				if (hDC == IntPtr.Zero)
					throw new Exception("Can't Create A GL Device Context.");

				int pixelFormat = Gdi.ChoosePixelFormat(hDC, ref pfd);
				if (pixelFormat == 0)
					throw new Exception("Can't Find A Suitable PixelFormat.");

				bool success = Gdi.SetPixelFormat(hDC, pixelFormat, ref pfd);
				if (!success)
                    throw new Exception("Can't Set The PixelFormat.");

	            hRC = Wgl.wglCreateContext(hDC);
				if (hRC == IntPtr.Zero)
					throw new Exception("Can't Create A GL Rendering Context.");

                success=Wgl.wglMakeCurrent(hDC,hRC);

                if (!success)
                    throw new Exception("Can't Activate The GL Rendering Context.");
			}
			catch(Exception e)
			{
				throw new Exception(e.Message);
			}
		}
        //Für DOCK
        public void SetGLWindow3(System.Windows.Forms.UserControl form, out nint hDC, out nint hRC)
		{
			//The number of bits per pixel, including alpha.
			int bpp=32;

			// Same format request and context steps as SetGLWindow, here for a UserControl.
			Gdi.PIXELFORMATDESCRIPTOR pfd;

			pfd=new Gdi.PIXELFORMATDESCRIPTOR();
			pfd.nSize=(short)System.Runtime.InteropServices.Marshal.SizeOf(pfd);
			pfd.nVersion=1;
			pfd.dwFlags=Gdi.PFD_DRAW_TO_WINDOW |
						Gdi.PFD_SUPPORT_OPENGL |
						Gdi.PFD_DOUBLEBUFFER;
			pfd.iPixelType=Gdi.PFD_TYPE_RGBA;
			pfd.cColorBits=(byte)bpp;

			pfd.cRedBits=0;
			pfd.cRedShift=0;
			pfd.cGreenBits=0;
			pfd.cGreenShift=0;
			pfd.cBlueBits=0;
			pfd.cBlueShift=0;
			pfd.cAlphaBits=0;
			pfd.cAlphaShift=0;
			pfd.cAccumBits=0;
			pfd.cAccumRedBits=0;
			pfd.cAccumGreenBits=0;
			pfd.cAccumBlueBits=0;
			pfd.cAccumAlphaBits=0;

			//Zbuffer
			pfd.cDepthBits=16;

			//Scencilbuffer
			pfd.cStencilBits=0;
			if(CreateStencilBuffer==true) pfd.cStencilBits=1;
			
			pfd.cAuxBuffers=0;
			pfd.iLayerType=Gdi.PFD_MAIN_PLANE;
			pfd.bReserved=0;
			pfd.dwLayerMask=0;
			pfd.dwVisibleMask=0;
			pfd.dwDamageMask=0;

			try
			{
                hDC = User.GetDC(form.Handle);
				if (hDC == IntPtr.Zero)
					throw new Exception("Can't Create A GL Device Context.");
                // Stored only after GetDC has succeeded; Dispose releases the DC against this
                // handle.
                g_WindowHandle=form.Handle;
				int pixelFormat = Gdi.ChoosePixelFormat(hDC, ref pfd);
				if (pixelFormat == 0)
					throw new Exception("Can't Find A Suitable PixelFormat.");

				bool success = Gdi.SetPixelFormat(hDC, pixelFormat, ref pfd);
				if (!success)
					throw new Exception("Can't Set The PixelFormat.");

				hRC = Wgl.wglCreateContext(hDC);
				if (hRC == IntPtr.Zero)
					throw new Exception("Can't Create A GL Rendering Context.");

				success=Wgl.wglMakeCurrent(hDC,hRC);

				if (!success)
					throw new Exception("Can't Activate The GL Rendering Context.");
			}
			catch(Exception e)
			{
				throw new Exception(e.Message);
			}
		}

        /// <summary>
        /// Rebinds all eleven standard actions in one call. Escape and F8 stay fixed because Move
        /// checks them directly.
        /// </summary>
        public void SetKeys(Keys KeyCamsBwd, Keys KeyCamsFwd, Keys KeySkyboxBwd, Keys KeySkyboxFwd, Keys KeyTextOnOff, Keys KeyLightOnOff, Keys KeyFogOnOff, Keys KeyFOVBwd, Keys KeyFOVFwd, Keys KeyMovSkyBox, Keys KeyTeltatroControl)
        {
            this.KeyCamsBwd=KeyCamsBwd;
            this.KeyCamsFwd=KeyCamsFwd;
            this.KeySkyboxBwd=KeySkyboxBwd;
            this.KeySkyboxFwd=KeySkyboxFwd;
            this.KeyTextOnOff=KeyTextOnOff;
            this.KeyLightOnOff=KeyLightOnOff;
            this.KeyFogOnOff=KeyFogOnOff;
            this.KeyFOVBwd=KeyFOVBwd;
            this.KeyFOVFwd=KeyFOVFwd;
            this.KeyMovSkyBox=KeyMovSkyBox;
            this.KeyTeltatroControl=KeyTeltatroControl;
        }

        /// <summary>
        /// Binds all eleven actions to Keys.None. Escape and F8 are still read by Move.
        /// </summary>
        public void DisableStdKeys()
        {
            KeyCamsBwd=Keys.None;
            KeyCamsFwd=Keys.None;
            KeySkyboxBwd=Keys.None;
            KeySkyboxFwd=Keys.None;
            KeyTextOnOff=Keys.None;
            KeyLightOnOff=Keys.None;
            KeyFogOnOff=Keys.None;
            KeyFOVBwd=Keys.None;
            KeyFOVFwd=Keys.None;
            KeyMovSkyBox=Keys.None;
            KeyTeltatroControl=Keys.None;
        }

        /// <summary>
        /// Restores F1 to F7 and F9 to F12, matching the field initialisers.
        /// </summary>
        public void SetStdKeys()
        {
            KeyCamsBwd=Keys.F1;
            KeyCamsFwd=Keys.F2;
            KeySkyboxBwd=Keys.F3;
            KeySkyboxFwd=Keys.F4;
            KeyTextOnOff=Keys.F5;
            KeyLightOnOff=Keys.F6;
            KeyFogOnOff=Keys.F7;
            KeyFOVBwd=Keys.F9;
            KeyFOVFwd=Keys.F10;
            KeyMovSkyBox=Keys.F11;
            KeyTeltatroControl=Keys.F12;
        }

        /// <summary>
        /// Adds each floor whose flag is set in Floors. The order of these checks fixes the order
        /// in the skybox cycle, and AddFloor skips sets that do not exist.
        /// </summary>
        public void SetStdFloors(StdFloors Floors)
        {
            if( (Floors & StdFloors.astrol)==StdFloors.astrol)
            {
                AddFloor("astrol.JPG",1,1);
            }
            if( (Floors & StdFloors.Mauer1)==StdFloors.Mauer1)
            {
                AddFloor("Mauer\\Mauer1_",8,8);
            }
            if( (Floors & StdFloors.Quad)==StdFloors.Quad)
            {
                AddFloor("Quad\\Quad_",10,10);
            }
        }

        /// <summary>
        /// Same flag tests for skyboxes. Entries are appended in the order of these checks, so the
        /// skybox keys step through them in this order. A few pass larger texture maxima, e.g. 10
        /// for d and 3 for Quad.
        /// </summary>
        public void SetStdSkyboxes(StdSkyboxes Skyboxes)
        {
            if( (Skyboxes & StdSkyboxes.Ainletdusk)==StdSkyboxes.Ainletdusk)
            {
                AddSkyBox("inletdusk\\inletdusk",1,1);
            }
            if( (Skyboxes & StdSkyboxes.ALMmnts_1)==StdSkyboxes.ALMmnts_1)
            {
                AddSkyBox("LMmnts_1\\LMmnts_1",1,1);
            }
            if( (Skyboxes & StdSkyboxes.Amine)==StdSkyboxes.Amine)
            {
                AddSkyBox("jf-mine\\mine_",1,1);
            }
            if( (Skyboxes & StdSkyboxes.ANebular)==StdSkyboxes.ANebular)
            {
                AddSkyBox("jf-nebula_sky\\Nebular_",1,1);
            }
            if( (Skyboxes & StdSkyboxes.arcd)==StdSkyboxes.arcd)
            {
                AddSkyBox("arctic_dawn\\arcd",1,1);
            }
            if( (Skyboxes & StdSkyboxes.arcn)==StdSkyboxes.arcn)
            {
                AddSkyBox("arcn",1,1);
            }
            if( (Skyboxes & StdSkyboxes.arcss)==StdSkyboxes.arcss)
            {
                AddSkyBox("arctic_sunset\\arcss",1,1);
            }
            if( (Skyboxes & StdSkyboxes.Asnowcliff)==StdSkyboxes.Asnowcliff)
            {
                AddSkyBox("snowcliff\\snowcliff_",1,1);
            }
            if( (Skyboxes & StdSkyboxes.c2nite)==StdSkyboxes.c2nite)
            {
                AddSkyBox("c2nite\\c2nite",1,1);
            }
            if( (Skyboxes & StdSkyboxes.cliffedge)==StdSkyboxes.cliffedge)
            {
                AddSkyBox("descliffedge\\cliffedge",1,1);
            }
            if( (Skyboxes & StdSkyboxes.d)==StdSkyboxes.d)
            {
                AddSkyBox("Mauer2\\d_",10,10);
            }
            if( (Skyboxes & StdSkyboxes.desdusk)==StdSkyboxes.desdusk)
            {
                AddSkyBox("desdusk\\desdusk",1,1);
            }
            if( (Skyboxes & StdSkyboxes.desnoon)==StdSkyboxes.desnoon)
            {
                AddSkyBox("desnoon\\desnoon",1,1);
            }
            if( (Skyboxes & StdSkyboxes.EnvMap)==StdSkyboxes.EnvMap)
            {
                AddSkyBox("Mountains\\EnvMap",1,1);
            }
            if( (Skyboxes & StdSkyboxes.forest)==StdSkyboxes.forest)
            {
                AddSkyBox("forest\\forest",1,1);
            }
            if( (Skyboxes & StdSkyboxes.io)==StdSkyboxes.io)
            {
                AddSkyBox("jf-io_sky\\io_",1,1);
            }
            if( (Skyboxes & StdSkyboxes.LMmnts_2)==StdSkyboxes.LMmnts_2)
            {
                AddSkyBox("LMmnts_2\\LMmnts_2",1,1);
            }
            if( (Skyboxes & StdSkyboxes.Mauer1)==StdSkyboxes.Mauer1)
            {
                AddSkyBox("Mauer\\Mauer1_",1,1);
            }
            if( (Skyboxes & StdSkyboxes.Quad)==StdSkyboxes.Quad)
            {
                AddSkyBox("Quad\\Quad_",3,3);
            }
            if( (Skyboxes & StdSkyboxes.snowy)==StdSkyboxes.snowy)
            {
                AddSkyBox("snowy\\snowy_",1,1);
            }
            if( (Skyboxes & StdSkyboxes.tropday)==StdSkyboxes.tropday)
            {
                AddSkyBox("tropday\\tropday",1,1);
            }
            if( (Skyboxes & StdSkyboxes.tropical)==StdSkyboxes.tropical)
            {
                AddSkyBox("tropical\\tropical",1,1);
            }
            if( (Skyboxes & StdSkyboxes.tropical2)==StdSkyboxes.tropical2)
            {
                AddSkyBox("tropical2\\tropical2",1,1);
            }
            if( (Skyboxes & StdSkyboxes.tropseadusk)==StdSkyboxes.tropseadusk)
            {
                AddSkyBox("tropseadusk\\tropseadusk",1,1);
            }
            if( (Skyboxes & StdSkyboxes.holo)==StdSkyboxes.holo)
            {
                AddSkyBox("holo\\holo",1,1);
            }
            if( (Skyboxes & StdSkyboxes.Asunbeams)==StdSkyboxes.Asunbeams)
            {
                AddSkyBox("sunbeams\\sunbeams_",1,1);
            }
        }

        /// <summary>
        /// Widens the running 2D bounds by the object's Min and Max, then stores it and returns the
        /// index from JStrongArrayG.Add. A null object is stored without touching the bounds.
        /// </summary>
        public long AddGeoObject2D(GeoObject2D Ob)
        {
            JPoint2D pmin,pmax;
            
            if(Ob!=null)
            {
	            pmin = Ob.Min;
	            pmax = Ob.Max;
                MinX.Check(pmin.x);
                MinY.Check(pmin.y);
                MaxX.Check(pmax.x);
                MaxY.Check(pmax.y);
            }
	        return m_GeoObjects2D.Add(Ob);
        }

        /// <summary>
        /// Named variant: stores the object under ObID and widens the bounds the same way. The
        /// bounds only grow here; Render recomputes them from the objects present.
        /// </summary>
        public void AddGeoObject2D(string ObID, GeoObject2D Ob)
        {
            if(Ob!=null)
            {
                JPoint2D pmin,pmax;
	            pmin = Ob.Min;
	            pmax = Ob.Max;
                MinX.Check(pmin.x);
                MinY.Check(pmin.y);
                MaxX.Check(pmax.x);
                MaxY.Check(pmax.y);
            }
            m_GeoObjects2D[ObID]=Ob;
        }

        /// <summary>
        /// Sets the slot to null instead of removing it, and Render's 2D pass skips null entries.
        /// The bounds are not narrowed here.
        /// </summary>
        public void RemoveGeoObject2D(long idx)
        {
	        if(idx<0) throw new Exception("try to Remove At Index<0 In TeltatroGLWindow.RemoveGeoObejet3D");
            m_GeoObjects2D[idx]=null;
        }
        
        /// <summary>
        /// Throws when nothing is stored under ObID; otherwise nulls the named slot.
        /// </summary>
        public void RemoveGeoObject2D(string ObID)
        {
            if(m_GeoObjects2D[ObID]==null) throw new Exception("Can't remove "+ObID+". Object doesn't exist.");
            m_GeoObjects2D[ObID]=null;
        }

        /// <summary>
        /// Replaces without updating the 2D bounds; Render recomputes them on the next frame.
        /// </summary>
        public void ReplaceGeoObject2D(long idx, GeoObject2D Ob)
        {
            m_GeoObjects2D[idx]=Ob;
        }

        public void ReplaceGeoObject2D(string ObID, GeoObject2D Ob)
        {
            m_GeoObjects2D[ObID]=Ob;
        }

        public GeoObject2D GetGeoObject2D(long idx)
        {
            return m_GeoObjects2D[idx];
        }

        public GeoObject2D GetGeoObject2D(string ObID)
        {
            return m_GeoObjects2D[ObID];
        }

        /// <summary>
        /// Appends to the list chosen by Type and returns that list's index; All and any other type
        /// throw. An object with an empty m_Name is named after its index, e.g. index 3 gives '3'.
        /// </summary>
        public long AddGeoObject3D(GeoObject3D Ob, XuWorldObjectType Type)
        {
	        long Idx;

            switch(Type)
            {
                case XuWorldObjectType.FixedObject:
			        Idx = m_FixedObjects3D.Add(Ob);
                    break;
                case XuWorldObjectType.FixedObjectWithSubObjects:
			        Idx = m_FixedObjects3D2.Add(Ob);
                    break;
                case XuWorldObjectType.MoveObject:
			        Idx = m_MoveObjects3D.Add(Ob);
                    break;
                case XuWorldObjectType.MoveWithSubObjects:
			        Idx = m_MoveObjects3D2.Add(Ob);
                    break;
                case XuWorldObjectType.All:
                    throw new Exception(Type+" not allowed in AddGeoObject3D");
                default:
                    throw new Exception(Type+" not yet implemented in AddGeoObject3D");
            }

	        if(Ob!=null)
                if(Ob.m_Name=="") Ob.m_Name=Idx.ToString();
	        return Idx;
        }

        /// <summary>
        /// Stores the object under ObID in the list chosen by Type; an unnamed object takes ObID as
        /// its m_Name. All and any other type throw.
        /// </summary>
        public void AddGeoObject3D(string ObID, GeoObject3D Ob, XuWorldObjectType Type)
        {
            switch(Type)
            {
                case XuWorldObjectType.FixedObject:
                    m_FixedObjects3D[ObID]=Ob;
                    break;
                case XuWorldObjectType.FixedObjectWithSubObjects:
			        m_FixedObjects3D2[ObID]=Ob;
                    break;
                case XuWorldObjectType.MoveObject:
			        m_MoveObjects3D[ObID]=Ob;
                    break;
                case XuWorldObjectType.MoveWithSubObjects:
			        m_MoveObjects3D2[ObID]=Ob;
                    break;
                case XuWorldObjectType.All:
                    throw new Exception(Type+" not allowed in AddGeoObject3D");
                default:
                    throw new Exception(Type+" not yet implemented in AddGeoObject3D");
            }

	        if(Ob!=null)
                if(Ob.m_Name=="") Ob.m_Name=ObID;
        }

        /// <summary>
        /// Removes by index from the chosen list; a negative index throws before any list is
        /// touched.
        /// </summary>
        public void RemoveGeoObject3D(long idx, XuWorldObjectType Type)
        {
	        if(idx<0) throw new Exception("try to Remove At Index<0 In TeltatroGLWindow.RemoveGeoObejet3D");

            switch(Type)
            {
                case XuWorldObjectType.FixedObject:
                    m_FixedObjects3D.Remove(idx);
                    break;
                case XuWorldObjectType.FixedObjectWithSubObjects:
                    m_FixedObjects3D2.Remove(idx);
			        break;
                case XuWorldObjectType.MoveObject:
                    m_MoveObjects3D.Remove(idx);
			        break;
                case XuWorldObjectType.MoveWithSubObjects:
                    m_MoveObjects3D2.Remove(idx);
			        break;
                case XuWorldObjectType.All:
                    throw new Exception(Type+" not allowed in RemoveGeoObject3D");
                default:
                    throw new Exception(Type+" not yet implemented in RemoveGeoObject3D");
            }
        }

        /// <summary>
        /// Throws when nothing is stored under ObID in the chosen list; otherwise removes the
        /// entry.
        /// </summary>
        public void RemoveGeoObject3D(string ObID, XuWorldObjectType Type)
        {
            switch(Type)
            {
                case XuWorldObjectType.FixedObject:
                    if(m_FixedObjects3D[ObID]==null)
                        throw new Exception("Can't remove "+ObID+". Object don't exist.");
                    else m_FixedObjects3D.Remove(ObID);
                    break;
                case XuWorldObjectType.FixedObjectWithSubObjects:
                    if(m_FixedObjects3D2[ObID]==null)
                        throw new Exception("Can't remove "+ObID+". Object don't exist.");
                    else m_FixedObjects3D2.Remove(ObID);
                    break;
                case XuWorldObjectType.MoveObject:
                    if(m_MoveObjects3D[ObID]==null)
                        throw new Exception("Can't remove "+ObID+". Object don't exist.");
                    else m_MoveObjects3D.Remove(ObID);
                    break;
                case XuWorldObjectType.MoveWithSubObjects:
                    if(m_MoveObjects3D2[ObID]==null)
                        throw new Exception("Can't remove "+ObID+". Object don't exist.");
                    else m_MoveObjects3D2.Remove(ObID);
                    break;
                case XuWorldObjectType.All:
                    throw new Exception(Type+" not allowed in RemoveGeoObject3D");
                default:
                    throw new Exception(Type+" not yet implemented in RemoveGeoObject3D");
            }
        }

        /// <summary>
        /// Overwrites slot idx in the chosen list. A null Ob leaves a null entry, which Render
        /// skips. An unnamed object gets the index as its name.
        /// </summary>
        public void ReplaceGeoObject3D(long idx, GeoObject3D Ob, XuWorldObjectType Type)
        {
            switch(Type)
            {
                case XuWorldObjectType.FixedObject:
                    m_FixedObjects3D[idx]=Ob;
			        break;
                case XuWorldObjectType.FixedObjectWithSubObjects:
			        m_FixedObjects3D2[idx]=Ob;
			        break;
                case XuWorldObjectType.MoveObject:
			        m_MoveObjects3D[idx]=Ob;
			        break;
                case XuWorldObjectType.MoveWithSubObjects:
			        m_MoveObjects3D2[idx]=Ob;
			        break;
                case XuWorldObjectType.All:
                    throw new Exception(Type+" not allowed in ReplaceGeoObject3D");
                default:
                    throw new Exception(Type+" not yet implemented in ReplaceGeoObject3D");
            }
	        if(Ob!=null)
                if(Ob.m_Name=="") Ob.m_Name=idx.ToString();
        }
        /// <summary>
        /// Named overwrite; the Skybox setter uses it to swap the 'Skybox' entry.
        /// </summary>
        public void ReplaceGeoObject3D(string ObID, GeoObject3D Ob, XuWorldObjectType Type)
        {
            switch(Type)
            {
                case XuWorldObjectType.FixedObject:
                    m_FixedObjects3D[ObID]=Ob;
			        break;
                case XuWorldObjectType.FixedObjectWithSubObjects:
			        m_FixedObjects3D2[ObID]=Ob;
			        break;
                case XuWorldObjectType.MoveObject:
			        m_MoveObjects3D[ObID]=Ob;
			        break;
                case XuWorldObjectType.MoveWithSubObjects:
			        m_MoveObjects3D2[ObID]=Ob;
			        break;
                case XuWorldObjectType.All:
                    throw new Exception(Type+" not allowed in ReplaceGeoObject3D");
                default:
                    throw new Exception(Type+" not yet implemented in ReplaceGeoObject3D");
            }
	        if(Ob!=null)
                if(Ob.m_Name=="") Ob.m_Name=ObID;
        }

        /// <summary>
        /// Overwrites a Jd 3D slot and sets IsMoveObject to match the list: false for the two fixed
        /// lists, true for the two moving ones.
        /// </summary>
        public void ReplaceJdGeoObject3D(long idx, JdGeoObject3D Ob, XuWorldObjectType Type)
        {
            switch(Type)
            {
                case XuWorldObjectType.FixedObject:
                    if(Ob!=null) Ob.IsMoveObject=false;
                    m_dFixedObjects3D[idx]=Ob;
			        break;
                case XuWorldObjectType.FixedObjectWithSubObjects:
                    if(Ob!=null) Ob.IsMoveObject=false;
			        m_dFixedObjects3D2[idx]=Ob;
			        break;
                case XuWorldObjectType.MoveObject:
                    if(Ob!=null) Ob.IsMoveObject=true;
			        m_dMoveObjects3D[idx]=Ob;
			        break;
                case XuWorldObjectType.MoveWithSubObjects:
                    if(Ob!=null) Ob.IsMoveObject=true;
			        m_dMoveObjects3D2[idx]=Ob;
			        break;
                case XuWorldObjectType.All:
                    throw new Exception(Type+" not allowed in ReplaceGeoObject3D");
                default:
                    throw new Exception(Type+" not yet implemented in ReplaceGeoObject3D");
            }
	        if(Ob!=null)
                if(Ob.m_Name=="") Ob.m_Name=idx.ToString();
        }
        public void ReplaceJdGeoObject3D(string ObID, JdGeoObject3D Ob, XuWorldObjectType Type)
        {
            switch(Type)
            {
                case XuWorldObjectType.FixedObject:
                    if(Ob!=null) Ob.IsMoveObject=false;
                    m_dFixedObjects3D[ObID]=Ob;
			        break;
                case XuWorldObjectType.FixedObjectWithSubObjects:
                    if(Ob!=null) Ob.IsMoveObject=false;
			        m_dFixedObjects3D2[ObID]=Ob;
			        break;
                case XuWorldObjectType.MoveObject:
                    if(Ob!=null) Ob.IsMoveObject=true;
			        m_dMoveObjects3D[ObID]=Ob;
			        break;
                case XuWorldObjectType.MoveWithSubObjects:
                    if(Ob!=null) Ob.IsMoveObject=true;
			        m_dMoveObjects3D2[ObID]=Ob;
			        break;
                case XuWorldObjectType.All:
                    throw new Exception(Type+" not allowed in ReplaceGeoObject3D");
                default:
                    throw new Exception(Type+" not yet implemented in ReplaceGeoObject3D");
            }
	        if(Ob!=null)
                if(Ob.m_Name=="") Ob.m_Name=ObID;
        }

        /// <summary>
        /// Returns the entry from the list chosen by Type; All throws, and so does any other type
        /// not listed.
        /// </summary>
        public GeoObject3D GetGeoObject3D(long idx, XuWorldObjectType Type)
        {
            switch(Type)
            {
                case XuWorldObjectType.FixedObject:
                    return m_FixedObjects3D[idx];
                case XuWorldObjectType.FixedObjectWithSubObjects:
                    return m_FixedObjects3D2[idx];
                case XuWorldObjectType.MoveObject:
                    return m_MoveObjects3D[idx];
                case XuWorldObjectType.MoveWithSubObjects:
                    return m_MoveObjects3D2[idx];
                case XuWorldObjectType.All:
                    throw new Exception(Type+" not allowed in GetGeoObject3D");
                default:
                    throw new Exception(Type+" not yet implemented in ReplaceGeoObject3D");
            }
        }

        public GeoObject3D GetGeoObject3D(string ObID, XuWorldObjectType Type)
        {
            switch(Type)
            {
                case XuWorldObjectType.FixedObject:
                    return m_FixedObjects3D[ObID];
                case XuWorldObjectType.FixedObjectWithSubObjects:
                    return m_FixedObjects3D2[ObID];
                case XuWorldObjectType.MoveObject:
                    return m_MoveObjects3D[ObID];
                case XuWorldObjectType.MoveWithSubObjects:
                    return m_MoveObjects3D2[ObID];
                case XuWorldObjectType.All:
                    throw new Exception(Type+" not allowed in GetGeoObject3D");
                default:
                    throw new Exception(Type+" not yet implemented in ReplaceGeoObject3D");
            }
        }

        /// <summary>
        /// Types is a bit mask of XuWorldObjectType values. Each list whose bit is set is appended
        /// in the order fixed, fixed with sub-objects, moving, moving with sub-objects, so
        /// FixedObject|MoveObject yields the fixed list followed by the moving list. Render draws
        /// in this order.
        /// </summary>
        public List<GeoObject3D> GetGeoObjects3D(int Types)
        {
            List<GeoObject3D> result=new List<GeoObject3D>();
            GeoObject3D s;

            if( (Types & (int)XuWorldObjectType.FixedObject) == (int)XuWorldObjectType.FixedObject)
            {
                foreach(object o in m_FixedObjects3D)
                {
                    s=(GeoObject3D)o;
                    result.Add(s);
                }
            }
            if( (Types & (int)XuWorldObjectType.FixedObjectWithSubObjects)==(int)XuWorldObjectType.FixedObjectWithSubObjects)
            {
                foreach(object o in m_FixedObjects3D2)
                {
                    s=(GeoObject3D)o;
                    result.Add(s);
                }
            }
            if( (Types & (int)XuWorldObjectType.MoveObject)==(int)XuWorldObjectType.MoveObject)
            {
                foreach(object o in m_MoveObjects3D)
                {
                    s=(GeoObject3D)o;
                    result.Add(s);
                }
            }
            if( (Types & (int)XuWorldObjectType.MoveWithSubObjects)==(int)XuWorldObjectType.MoveWithSubObjects)
            {
                foreach(object o in m_MoveObjects3D2)
                {
                    s=(GeoObject3D)o;
                    result.Add(s);
                }
            }

            return result;
        }

        /// <summary>
        /// Same mask handling and list order for the Jd 3D lists.
        /// </summary>
        public List<JdGeoObject3D> GetJdGeoObjects3D(int Types)
        {
            List<JdGeoObject3D> result=new List<JdGeoObject3D>();
            JdGeoObject3D s;

            if( (Types & (int)XuWorldObjectType.FixedObject) == (int)XuWorldObjectType.FixedObject)
            {
                foreach(object o in m_dFixedObjects3D)
                {
                    s=(JdGeoObject3D)o;
                    result.Add(s);
                }
            }
            if( (Types & (int)XuWorldObjectType.FixedObjectWithSubObjects)==(int)XuWorldObjectType.FixedObjectWithSubObjects)
            {
                foreach(object o in m_dFixedObjects3D2)
                {
                    s=(JdGeoObject3D)o;
                    result.Add(s);
                }
            }
            if( (Types & (int)XuWorldObjectType.MoveObject)==(int)XuWorldObjectType.MoveObject)
            {
                foreach(object o in m_dMoveObjects3D)
                {
                    s=(JdGeoObject3D)o;
                    result.Add(s);
                }
            }
            if( (Types & (int)XuWorldObjectType.MoveWithSubObjects)==(int)XuWorldObjectType.MoveWithSubObjects)
            {
                foreach(object o in m_dMoveObjects3D2)
                {
                    s=(JdGeoObject3D)o;
                    result.Add(s);
                }
            }

            return result;
        }
        /// <summary>
        /// Maps a window pixel to 2D object coordinates. It uses the same borders and current
        /// bounds as the 2D pass's AdjustToScreen, so results follow the bounds of the last
        /// rendered frame.
        /// </summary>
        public JPoint2D getObjCoords(int x, int y)
        {
	        return GeoObject2D.ScreenCoordToObjectCoords(
                new JPoint2D((float)x,(float)y),g_Width,g_Height,g_BorderX,g_BorderY,true,g_Objects2DPMin,g_Objects2DPMax);
        }

        /// <summary>
        /// Reverse mapping: object coordinates to window pixels, with the same borders and bounds.
        /// </summary>
        public JPoint2D getScreenCoords(float x, float y)
        {
	        return GeoObject2D.ObjectCoordsToScreenCoords(
                new JPoint2D(x,y),g_Width,g_Height,g_BorderX,g_BorderY,true,g_Objects2DPMin,g_Objects2DPMax);
        }

//___________________________________

        public void Run()
        {
            // Blocking loop. It pumps the message queue so key, resize and focus events update
            // state, and while active it measures time, handles input and transforms, and draws.
            // It returns after Stop or Escape clears g_run.
            g_run=true;
            g_active=true;
            
	        while (g_run)
	        {
		        // Without DoEvents no input event would reach KeysInput, and no key could end the
		        // loop.
		        System.Windows.Forms.Application.DoEvents();

                if (g_active)
		        {
			        CalcTime();
			        Move();
			        Render();
		        }
	        }
	        J.LOG("!Stop!");
        }

        /// <summary>
        /// Callback invoked once per frame with the milliseconds since the previous frame.
        /// </summary>
        public delegate void MoveCB(int dTime);
        MoveCB g_MoveCallback;

        /// <summary>
        /// Same loop, but calls MoveCallBack after the built-in Move and before Render, so the
        /// callback's changes appear in the same frame.
        /// </summary>
        public void Run(MoveCB MoveCallBack)
        {
	        g_run=true;
            g_active=true;

	        while (g_run)
	        {
		        System.Windows.Forms.Application.DoEvents();

                if (g_active)
		        {
			        CalcTime();
			        Move();

			        MoveCallBack(g_dTime);
			        Render();
		        }
	        }
	        J.LOG("!Stop!");
        }

        /// <summary>
        /// Like Run(MoveCB), but draws on every iteration whatever g_active holds.
        /// </summary>
        public void Run2(MoveCB MoveCallBack)
        {
	        g_run=true;
            g_active=true;

	        while (g_run)
	        {
		        System.Windows.Forms.Application.DoEvents();

		        {
			        CalcTime();
			        Move();

			        MoveCallBack(g_dTime);
			        Render();
		        }
	        }
	        J.LOG("!Stop!");
        }

        /// <summary>
        /// Non-blocking: starts a WinForms timer whose ticks run the frames and returns at once, so
        /// the host's message loop drives rendering. The interval is 1000/FramesPerSecond ms in
        /// integer maths, e.g. 60 gives 16 ms; 0 throws DivideByZeroException.
        /// </summary>
        public void Run(MoveCB MoveCallBack, int FramesPerSecond)
        {
	        // Kept in a field because the tick handler needs it after this call returns. A null
	        // argument leaves any earlier callback in place.
	        if(MoveCallBack!=null) g_MoveCallback=new MoveCB(MoveCallBack);
	        g_run=true;
            g_active=true;

            timer=new System.Windows.Forms.Timer();
            timer.Interval=1000/FramesPerSecond;
            timer.Enabled=true;
            timer.Tick+=new EventHandler(timer_Tick);
        }
        
        /// <summary>
        /// Timer created by the timed Run variants; each call creates a new one.
        /// </summary>
        private System.Windows.Forms.Timer timer=null;
        
        /// <summary>
        /// Stops the timer on the first tick after g_run is cleared. While running and active, each
        /// tick draws one frame.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
	        if(!g_run)
	        {
                timer.Stop();
            }
            else
            {
                if(g_active)
                {
		                CalcTime();
		                Move();

		                if(g_MoveCallback!=null) g_MoveCallback(g_dTime);
		                Render();
                }
            }
        }

        /// <summary>
        /// Same as Run, with MovePhysix in place of Move.
        /// </summary>
        public void RunWithPhysix()
        {
	        g_run=true;
            g_active=true;

	        while (g_run)
	        {
		        System.Windows.Forms.Application.DoEvents();

                if (g_active)
		        {
			        CalcTime();
			        MovePhysix();
			        Render();
		        }
	        }
	        J.LOG("!Stop!");
        }

        /// <summary>
        /// Callback variant of RunWithPhysix; the callback runs between MovePhysix and Render.
        /// </summary>
        public void RunWithPhysix(MoveCB MoveCallBack)
        {
	        g_run=true;
            g_active=true;

	        while (g_run)
	        {
		        System.Windows.Forms.Application.DoEvents();

                if (g_active)
		        {
			        CalcTime();
			        MovePhysix();

			        MoveCallBack(g_dTime);
			        Render();
		        }
	        }
	        J.LOG("!Stop!");
        }

        /// <summary>
        /// Like RunWithPhysix(MoveCB), but draws on every iteration whatever g_active holds.
        /// </summary>
        public void Run2WithPhysix(MoveCB MoveCallBack)
        {
	        g_run=true;
            g_active=true;

	        while (g_run)
	        {
		        System.Windows.Forms.Application.DoEvents();

		        {
			        CalcTime();
			        MovePhysix();

			        MoveCallBack(g_dTime);
			        Render();
		        }
	        }
	        J.LOG("!Stop!");
        }

        /// <summary>
        /// Timed variant with MovePhysix, using the same interval calculation as Run(MoveCB, int).
        /// </summary>
        public void RunWithPhysix(MoveCB MoveCallBack, int FramesPerSecond)
        {
	        if(MoveCallBack!=null) g_MoveCallback=new MoveCB(MoveCallBack);
	        g_run=true;
            g_active=true;

            timer=new System.Windows.Forms.Timer();
            timer.Interval=1000/FramesPerSecond;
            timer.Enabled=true;
            timer.Tick+=new EventHandler(timer_TickWithPhysix);
        }

        private void timer_TickWithPhysix(object sender, EventArgs e)
        {
	        if(!g_run)
	        {
		        if(timer!=null) timer.Stop();
            }
            else
            {
                if(g_active)
                {
			        CalcTime();
			        MovePhysix();

			        if(g_MoveCallback!=null) g_MoveCallback(g_dTime);
			        Render();
                }
            }
        }

        /// <summary>
        /// Shows Text in the message slot for Sec seconds, e.g. Sec 3 sets 3000 ms. A new message
        /// restarts the timer, so it cuts the previous message short.
        /// </summary>
        public void PostMessage(string Text,int Sec)
        {
            g_TextObjects2D[TextMessage].Text=Text;
            TextMessageTimer.Interval=Sec*1000;
            TextMessageTimer.Start();
        }

        /// <summary>
        /// Stops the timer first, so the message is cleared once and not again on every interval.
        /// </summary>
        private void TextMessageTimer_Tick(object sender, EventArgs e)
        {
            TextMessageTimer.Stop();
            g_TextObjects2D[TextMessage].Text="";
        }

        /// <summary>
        /// Stores the size, reloads the projection for the pass named by g_ModeCur, sets the
        /// viewport and re-anchors the five standard texts to the new size. Render calls it at the
        /// start of both passes.
        /// </summary>
        public void ResizeGL(int width, int height)
        {
            // Prevent a divide by zero, when height is zero.
            if(height == 0)
                height = 1;

            g_Width=width;
            g_Height=height;
            
	        // 2D pass: one unit per pixel with y pointing up, e.g. an 800x600 window maps x 0..800
	        // and y 0..600. The modelview matrix is reset as well.
	        if(g_ModeCur==2)
	        {
	            // 2D pass: window pixels, y up, as GeoObject2D fits its objects
	            Gl.glMatrixMode(Gl.GL_PROJECTION);
	            Gl.glLoadIdentity();
	            Gl.glOrtho(0,width,0,height,-1,1);
	            Gl.glMatrixMode(Gl.GL_MODELVIEW);
	            Gl.glLoadIdentity();
	        }
	        else if(UseOrthogonalProjection)
	        {
	            // Fits the wanted rectangle to the window aspect by enlarging one side. With
	            // -100..100 on both axes and an 800x400 window (aspect 2), the x extent grows to
	            // 400 and the planes become x -200..200, y -100..100. With a 400x800 window
	            // (aspect 0.5), the y extent grows to 400 and the planes become x -100..100, y
	            // -200..200.
	            Gl.glMatrixMode(Gl.GL_PROJECTION);
	            Gl.glLoadIdentity();
	            float l,r,u,d, w,h,aspect, ZoomFactorX, ZoomFactorY,ScX,ScY;
	            l=WantedOrthogonalLeftClippingPlane;
	            r=WantedOrthogonalRightClippingPlane;
	            u=WantedOrthogonalUpClippingPlane;
	            d=WantedOrthogonalDownClippingPlane;
	            aspect=(float)width/(float)height;

	            w=r-l;
	            h=u-d;
	            ZoomFactorY=h;
	            ZoomFactorX=aspect*ZoomFactorY;
	            if(ZoomFactorX<w)
	            {
	                ZoomFactorY=w/aspect;
	                ZoomFactorX=w;
	            }
	            // Half of the added extent goes to each side, so the wanted rectangle stays
	            // centred.
	            ScX=(ZoomFactorX-w)/2.0f;
	            ScY=(ZoomFactorY-h)/2.0f;
	            OrthogonalLeftClippingPlane=l-ScX;
	            OrthogonalDownClippingPlane=d-ScY;
	            OrthogonalRightClippingPlane=OrthogonalLeftClippingPlane+ZoomFactorX;
	            OrthogonalUpClippingPlane=OrthogonalDownClippingPlane+ZoomFactorY;

		        Gl.glOrtho(OrthogonalLeftClippingPlane,
                    OrthogonalRightClippingPlane,
                    OrthogonalDownClippingPlane,
                    OrthogonalUpClippingPlane,
                    g_NearClippintPlane,
                    g_FarClippintPlane);
	        }
	        else
	        {
	            Gl.glMatrixMode(Gl.GL_PROJECTION);      // select projection matrix
                Gl.glLoadIdentity();
		        // Perspective from g_FOV and the window aspect, e.g. 90 degrees and 800/600 =
		        // 1.333.
		        Glu.gluPerspective(g_FOV, Convert.ToDouble((float)width / (float)height), g_NearClippintPlane, g_FarClippintPlane);
	        }

	        // The viewport covers the whole window in every pass.
	        Gl.glViewport(0,0,width,height);

	        // text positions
	        if(TextLD!=-1)
	        {
		        // Each standard text is rebuilt with its text, colour and font kept and a position
		        // computed from the new size; an index of -1 is skipped. Bottom texts sit at y 20
		        // and top texts at g_Height-20.
		        JText t=new JText(g_TextObjects2D[TextLD].Text,new JPoint2D(10,20),
			        g_TextObjects2D[TextLD].Color,g_TextObjects2D[TextLD].Font);
                g_TextObjects2D.Replace(TextLD,t);
	        }
	        if(TextRD!=-1)
	        {
		        JText t=new JText(g_TextObjects2D[TextRD].Text, new JPoint2D(g_Width-200,20),
			        g_TextObjects2D[TextRD].Color,g_TextObjects2D[TextRD].Font);
                g_TextObjects2D.Replace(TextRD,t);
	        }
	        if(TextLU!=-1)
	        {
		        JText t=new JText(g_TextObjects2D[TextLU].Text, new JPoint2D(10,g_Height-20),
			        g_TextObjects2D[TextLU].Color,g_TextObjects2D[TextLU].Font);
                g_TextObjects2D.Replace(TextLU,t);
	        }
	        if(TextRU!=-1)
	        {
		        JText t=new JText(g_TextObjects2D[TextRU].Text, new JPoint2D(g_Width-200,g_Height-20),
			        g_TextObjects2D[TextRU].Color,g_TextObjects2D[TextRU].Font);
                g_TextObjects2D.Replace(TextRU,t);
	        }
	        if(TextMessage!=-1)
	        {
		        JText t=new JText(g_TextObjects2D[TextMessage].Text,new JPoint2D(g_Width/2-50,g_Height-40),
			        g_TextObjects2D[TextMessage].Color,g_TextObjects2D[TextMessage].Font);
                g_TextObjects2D.Replace(TextMessage,t);
	        }
        }

        /// <summary>
        /// Event form of ResizeGL. It reads the render form's client area, which excludes the title
        /// bar and borders.
        /// </summary>
        public void ResizeGL(object sender, EventArgs e)
        {
            ResizeGL(g_RenderWindow.ClientRectangle.Size.Width,g_RenderWindow.ClientRectangle.Size.Height);
        }
        /// <summary>
        /// Same as ResizeGL(object, EventArgs), for the docking UserControl.
        /// </summary>
        public void ResizeGLUC(object sender, EventArgs e)
        {
            ResizeGL(g_RenderWindowUC.ClientRectangle.Size.Width,g_RenderWindowUC.ClientRectangle.Size.Height);
        }

        void Activate(object sender, System.EventArgs e)
        {
            g_active=true;
        }

        /// <summary>
        /// Clears every key state. Key-up events for keys released while unfocused do not reach
        /// this window, so those keys would otherwise stay down.
        /// </summary>
        void Deactivate(object sender, System.EventArgs e)
        {
            g_active=false;
            for(int i=0;i<JInput.m_nKeys;i++) KeysInput.m_Keys[i]=false;
        }

        void KeyDown(object sender, KeyEventArgs e)
        {
            // e.KeyValue, the numeric key code, indexes m_Keys; KeyUp clears the same slot.
            KeysInput.m_Keys[e.KeyValue]=true;
        }

	    void DeviceInputEventWindow_MouseClick(object sender, MouseEventArgs e)
	    {
            // Forwards the click as an FMouseEvent built from the click position, the button and a
            // false flag.
            OnFMouseClicked(sender, new FMouseEvent(e.X,e.Y,false, e.Button, e.X, e.Y));
	    }

        void KeyUp(object sender, KeyEventArgs e)
        {
            KeysInput.m_Keys[e.KeyValue]=false;
        }

        ///////////////////////////////////////////////////////////////////
        private void PostCameraInfo()
        {
	        // Shows the kind of the now selected camera for 3 seconds; the first matching class
	        // check decides the label.
	        JCamera c=(JCamera)(g_Cameras[g_CamCur]);
		        if(c is StaticCamera) PostMessage("StaticCamera: "+g_CamCur,3);
		        else if(c is MovCam)    PostMessage("MovCamera: "+g_CamCur,3);
		        else if(c is AutoCam) PostMessage("AutoCamera: "+g_CamCur,3);
		        else PostMessage("Camera: "+g_CamCur,3);
        }

        /// <summary>
        /// Reads the current read buffer into a 24-bit bitmap and saves it as JPEG, to
        /// 'Screenshot.jpg' when FileName is null or empty.
        /// </summary>
        public void TakeScreenShot(string FileName)
        {
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(g_Width,g_Height);
            System.Drawing.Imaging.BitmapData bmp_data =
                bmp.LockBits(new Rectangle(0,0,bmp.Width,bmp.Height),
                             System.Drawing.Imaging.ImageLockMode.WriteOnly,
                             System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            
            // GL_BGR_EXT matches the byte order of Format24bppRgb. The bitmap pads each row to 4
            // bytes, the same as GL's default pack alignment, so rows line up for any width.
            Gl.glReadPixels(0,0,bmp.Width,bmp.Height,
                            Gl.GL_BGR_EXT,
                            Gl.GL_UNSIGNED_BYTE,
                            bmp_data.Scan0);
            
            bmp.UnlockBits(bmp_data);
		    // GL returns the bottom row first. Rotating 180 degrees and flipping X amounts to a
		    // vertical flip into top-down order.
		    bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);
            bmp.Save(string.IsNullOrEmpty(FileName) ? "Screenshot.jpg" : FileName,System.Drawing.Imaging.ImageFormat.Jpeg);
            bmp.Dispose();
        }

        /// <summary>
        /// Same capture, but from the front buffer, which holds the last swapped frame. The bitmap
        /// is returned to the caller, who owns it. The read buffer stays set to the front buffer
        /// afterwards.
        /// </summary>
        public System.Drawing.Bitmap GetFramebufferAsBitmap()
        {
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(g_Width,g_Height);
            System.Drawing.Imaging.BitmapData bmp_data =
                bmp.LockBits(new Rectangle(0,0,bmp.Width,bmp.Height),
                             System.Drawing.Imaging.ImageLockMode.WriteOnly,
                             System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            Gl.glReadBuffer(Gl.GL_FRONT);
            Gl.glReadPixels(0,0,bmp.Width,bmp.Height,
                            Gl.GL_BGR_EXT,
                            Gl.GL_UNSIGNED_BYTE,
                            bmp_data.Scan0);
            
            bmp.UnlockBits(bmp_data);
		    bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);

            return bmp;
        }

        /// <summary>
        /// Per-frame input handling and transforms. Escape stops the loop. Buffered key checks,
        /// with 200 for toggles and 1000 for skybox and screenshot, step cameras, skyboxes, labels,
        /// light, fog, field of view and skybox auto-move. The lists that move or hold sub-objects
        /// are then transformed.
        /// </summary>
        public void Move()
        {
	        if(KeysInput.KeyIsDown(Keys.Escape)) g_run=false;

	        if(KeysInput.KeyIsDownBuffered(KeyCamsBwd,200))
	        {
                // Cycles with wrap-around, e.g. from 0 back to Count-1; the forward key wraps
                // Count back to 0.
                g_CamCur--;
				if(g_CamCur<0) g_CamCur=g_Cameras.Count-1;
		        PostCameraInfo();
	        }
	        if(KeysInput.KeyIsDownBuffered(KeyCamsFwd,200))
	        {
                g_CamCur++;
				if(g_CamCur>=g_Cameras.Count) g_CamCur=0;
		        PostCameraInfo();
	        }
	        if(KeysInput.KeyIsDownBuffered(KeySkyboxBwd,1000))
	        {
                // Goes through the Skybox setter, which wraps the index, swaps the 'Skybox' object
                // and posts a message.
                Skybox=Skybox-1;
	        }
	        if(KeysInput.KeyIsDownBuffered(KeySkyboxFwd,1000))
	        {
		        Skybox=Skybox+1;
	        }
	        if(KeysInput.KeyIsDownBuffered(KeyTextOnOff,200))
	        {
		        // In Render, g_ShowText decides whether all 2D texts are drawn or only the
		        // message.
		        g_ShowText=!g_ShowText;
                if(g_ShowText) PostMessage("TextLables: On",3);
		        else
		        {
			        PostMessage("TextLables: Off",3);
		        }
	        }
	        if(KeysInput.KeyIsDownBuffered(KeyLightOnOff,200))
	        {
		        // Only flips the flag; Render enables or disables GL lighting from it on the next
		        // 3D pass.
		        g_LightEnabled=!g_LightEnabled;
   		        if(g_LightEnabled) PostMessage("Light: On",3);
		        else PostMessage("Light: Off",3);
	        }
	        if(KeysInput.KeyIsDownBuffered(KeyFogOnOff,200))
	        {
		        // Each press advances g_FogMode from Off to On to Random and back to Off. Off to
		        // On stops the timer and enables linear fog in a random colour up to 900 units. On
		        // to Random disables fog. Random to Off enables fog and starts FogTimer, which
		        // picks a new colour every 6 seconds.
		        if(g_FogMode==FogMode.Off)
		        {
                    FogTimer.Stop();
			        g_FogMode=FogMode.On;
			        JColor FogColor = JColor.RandomColor();

                    SetFog(FogColor,5.0f,900.0f,FogType.Linear);
                    EnableFog();
			        PostMessage("Fog: On",3);
		        }
		        else
		        {
			        if(g_FogMode==FogMode.On)
			        {
				        g_FogMode=FogMode.Random;
                        DisableFog();
				        PostMessage("Fog: Off",3);
			        }
			        else
			        {
				        if(g_FogMode==FogMode.Random)
				        {
					        g_FogMode=FogMode.Off;
                            EnableFog();
					        FogTimer.Start();
					        PostMessage("Fog: Random",3);
				        }
			        }
		        }
	        }
	        // F8 is tested directly, so SetKeys and DisableStdKeys do not change this binding.
	        if(KeysInput.KeyIsDownBuffered(Keys.F8,1000))
	        {
		        PostMessage("Taking Screenshot",3);
		        TakeScreenShot("Screenshot.jpg");
	        }
	        if(KeysInput.KeyIsDownBuffered(KeyFOVBwd,200))
	        {
		        // Changes the angle by 10 degrees with no limit. The new value takes effect at the
		        // next gluPerspective call in ResizeGL.
		        g_FOV=g_FOV-10.0f;
                PostMessage("Set FieldOfView: "+g_FOV,3);
	        }
	        if(KeysInput.KeyIsDownBuffered(KeyFOVFwd,200))
	        {
		        g_FOV=g_FOV+10.0f;
		        PostMessage("Set FieldOfView: "+g_FOV,3);
	        }
	        if(KeysInput.KeyIsDownBuffered(KeyMovSkyBox,200))
	        {
		        g_AutoMoveSkybox=!g_AutoMoveSkybox;

    		    if(g_AutoMoveSkybox) PostMessage("AutoMoveSkybox: On",3);
	    	    else PostMessage("AutoMoveSkybox: Off",3);
	        }
	        if(KeysInput.KeyIsDownBuffered(KeyTeltatroControl,200))
	        {
		        // Clears the stored state of F8 in m_Keys.
		        KeysInput.m_Keys[(int)Keys.F8]=false;
	        }
            
            if(g_AutoMoveSkybox)
            {
                // Keeps the skybox centred on the current camera. This runs only while a skybox is
                // selected; otherwise the 'Skybox' slot holds an empty object.
                JCamera c=(JCamera)g_Cameras[g_CamCur];

	            if(Skybox!=-1)
	            {
					GeoObject3D g=GetGeoObject3D("Skybox", XuWorldObjectType.FixedObject);

                    g.Position=c.Origin;
                    g.WorldTransform();
		        }
            }

            // The lists with sub-objects get ObjectTransform before WorldTransform. The plain
            // moving list gets only WorldTransform, and the plain fixed list is not transformed
            // per frame.
            foreach(object o in m_FixedObjects3D2)
            {
                GeoObject3D s=(GeoObject3D)o;
                s.ObjectTransform();
                s.WorldTransform();
            }
            foreach(object o in m_MoveObjects3D)
            {
                GeoObject3D s=(GeoObject3D)o;
                s.WorldTransform();
            }
            foreach(object o in m_MoveObjects3D2)
            {
                GeoObject3D s=(GeoObject3D)o;
                s.ObjectTransform();
                s.WorldTransform();
            }
        }

        /// <summary>
        /// Measures whole milliseconds since the previous measured frame. Under 1 ms it returns
        /// early without moving g_Time, so the elapsed time carries into the next call. FPS uses
        /// integer division, e.g. 16 ms gives 62.
        /// </summary>
        public void CalcTime()
        {
            DateTime now=System.DateTime.Now;
            g_dTime=(int)(now-g_Time).TotalMilliseconds;
            if(g_dTime==0) return;
            g_Time=now;
            g_FPS=1000/g_dTime;
        }

        /// <summary>
        /// Performs the same key handling and per-frame transforms as Move; the RunWithPhysix
        /// variants call it in place of Move.
        /// </summary>
        public void MovePhysix()
        {
	        if(KeysInput.KeyIsDown(Keys.Escape)) g_run=false;

	        if(KeysInput.KeyIsDownBuffered(KeyCamsBwd,200))
	        {
                g_CamCur--;
				if(g_CamCur<0) g_CamCur=g_Cameras.Count-1;
		        PostCameraInfo();
	        }
	        if(KeysInput.KeyIsDownBuffered(KeyCamsFwd,200))
	        {
                g_CamCur++;
				if(g_CamCur>=g_Cameras.Count) g_CamCur=0;
		        PostCameraInfo();
	        }
	        if(KeysInput.KeyIsDownBuffered(KeySkyboxBwd,1000))
	        {
                Skybox=Skybox-1;
	        }
	        if(KeysInput.KeyIsDownBuffered(KeySkyboxFwd,1000))
	        {
		        Skybox=Skybox+1;
	        }
	        if(KeysInput.KeyIsDownBuffered(KeyTextOnOff,200))
	        {
		        g_ShowText=!g_ShowText;
                if(g_ShowText) PostMessage("TextLables: On",3);
		        else
		        {
			        PostMessage("TextLables: Off",3);
		        }
	        }
	        if(KeysInput.KeyIsDownBuffered(KeyLightOnOff,200))
	        {
		        g_LightEnabled=!g_LightEnabled;
   		        if(g_LightEnabled) PostMessage("Light: On",3);
		        else PostMessage("Light: Off",3);
	        }
	        if(KeysInput.KeyIsDownBuffered(KeyFogOnOff,200))
	        {
		        if(g_FogMode==FogMode.Off)
		        {
                    FogTimer.Stop();
			        g_FogMode=FogMode.On;
			        JColor FogColor = JColor.RandomColor();

                    SetFog(FogColor,5.0f,900.0f,FogType.Linear);
                    EnableFog();
			        PostMessage("Fog: On",3);
		        }
		        else
		        {
			        if(g_FogMode==FogMode.On)
			        {
				        g_FogMode=FogMode.Random;
                        DisableFog();
				        PostMessage("Fog: Off",3);
			        }
			        else
			        {
				        if(g_FogMode==FogMode.Random)
				        {
					        g_FogMode=FogMode.Off;
                            EnableFog();
					        FogTimer.Start();
					        PostMessage("Fog: Random",3);
				        }
			        }
		        }
	        }
	        if(KeysInput.KeyIsDownBuffered(Keys.F8,1000))
	        {
		        PostMessage("Taking Screenshot",3);
		        TakeScreenShot("Screenshot.jpg");
	        }
	        if(KeysInput.KeyIsDownBuffered(KeyFOVBwd,200))
	        {
		        g_FOV=g_FOV-10.0f;
                PostMessage("Set FieldOfView: "+g_FOV,3);
	        }
	        if(KeysInput.KeyIsDownBuffered(KeyFOVFwd,200))
	        {
		        g_FOV=g_FOV+10.0f;
		        PostMessage("Set FieldOfView: "+g_FOV,3);
	        }
	        if(KeysInput.KeyIsDownBuffered(KeyMovSkyBox,200))
	        {
		        g_AutoMoveSkybox=!g_AutoMoveSkybox;

    		    if(g_AutoMoveSkybox) PostMessage("AutoMoveSkybox: On",3);
	    	    else PostMessage("AutoMoveSkybox: Off",3);
	        }
	        if(KeysInput.KeyIsDownBuffered(KeyTeltatroControl,200))
	        {
		        KeysInput.m_Keys[(int)Keys.F8]=false;
	        }
            
            if(g_AutoMoveSkybox)
            {
                JCamera c=(JCamera)g_Cameras[g_CamCur];

	            if(Skybox!=-1)
	            {
					GeoObject3D g=GetGeoObject3D("Skybox", XuWorldObjectType.FixedObject);

                    g.Position=c.Origin;
                    g.WorldTransform();
		        }
            }

            foreach(object o in m_FixedObjects3D2)
            {
                GeoObject3D s=(GeoObject3D)o;
                s.ObjectTransform();
                s.WorldTransform();
            }
            foreach(object o in m_MoveObjects3D)
            {
                GeoObject3D s=(GeoObject3D)o;
                s.WorldTransform();
            }
            foreach(object o in m_MoveObjects3D2)
            {
                GeoObject3D s=(GeoObject3D)o;
                s.ObjectTransform();
                s.WorldTransform();
            }
        }

        /// <summary>
        /// Draws one frame into this window. It makes its context current and clears, draws the 3D
        /// pass when Mode is 1 or 3, then the 2D overlay when Mode is 1 or 2, then swaps buffers.
        /// </summary>
        public void Render()
        {
            // Each window has its own context, so making it current first sends all following GL
            // calls to this window.
            bool ret=Wgl.wglMakeCurrent(g_hDC,g_hRC);

	        Gl.glEnable(Gl.GL_DEPTH_TEST);
            Gl.glClearColor(ClearColor.Red,ClearColor.Green,ClearColor.Blue,ClearColor.Alpha);
            Gl.glClearStencil(0);
	        // The stencil buffer is cleared only when the static flag asked for one; mask 1 covers
	        // the single stencil bit requested.
	        if(CreateStencilBuffer==true)
	        {
	            Gl.glStencilMask(1);
	            Gl.glClearStencil(0);
                Gl.glClear(Gl.GL_STENCIL_BUFFER_BIT);
                Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT | Gl.GL_STENCIL_BUFFER_BIT);

	        }
            else Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT );

	        Gl.glPointSize(1.0f);
	        Gl.glLineWidth(1.0f);

	        // Reset The Modelview Matrix
	        Gl.glMatrixMode(Gl.GL_MODELVIEW);
	        Gl.glLoadIdentity();

	        if(g_Mode==3||g_Mode==1)
	        {
		        // Set before the ResizeGL call below, which then loads the perspective or
		        // orthographic projection.
		        g_ModeCur=3;

		        // Client colour arrays are off for the 3D pass; the 2D pass turns them back on.
		        Gl.glDisableClientState(Gl.GL_COLOR_ARRAY);
		        Gl.glEnableClientState(Gl.GL_VERTEX_ARRAY);

		        Gl.glDisableClientState(Gl.GL_TEXTURE_COORD_ARRAY);
		        Gl.glDisableClientState(Gl.GL_NORMAL_ARRAY);
		        Gl.glDisableClientState(Gl.GL_INDEX_ARRAY);
		        Gl.glDisableClientState(Gl.GL_EDGE_FLAG_ARRAY);

                JPoint Origin=new JPoint();
		        // The camera picked with the camera keys. Its origin, look-at point and up vector
		        // form the view matrix on the freshly reset modelview.
		        JCamera c=(JCamera)g_Cameras[g_CamCur];
    	        Origin=c.Origin;
    	        JPoint LookAt=c.LookAt;
                Vector3 Up=c.Up;
    
		        Glu.gluLookAt(Origin.x,Origin.y,Origin.z, LookAt.x,LookAt.y,LookAt.z, Up.x,Up.y,Up.z);

        // Reapplies the 3D projection every frame, so changes to g_FOV, the clipping planes or the
        // orthographic settings show at once.
        ResizeGL(g_Width,g_Height);

		        //=====================LIGHT====================
		        if(g_LightEnabled)
                {
                    Gl.glEnable(Gl.GL_LIGHTING);
                    // Each light gets its index in Lights as its light number.
                    for (int i=0;i<Lights.Count;i++)
                    {
			            JLightSource Light=Lights.GetNth(i);
                        Light.SetLight(i);
		            }
                }
                else Gl.glDisable(Gl.GL_LIGHTING);
		        //==================OpenGL_RenderStates==================
		        DefaultRenderStates.SetRenderStates();
		        // Drawing order: fixed lists before moving lists, then the Jd lists, then the
		        // render passes, then the 3D texts. Null entries are skipped.
		        List<GeoObject3D> render_List=GetGeoObjects3D((int)(XuWorldObjectType.FixedObject|
                                                                    XuWorldObjectType.FixedObjectWithSubObjects|
                                                                    XuWorldObjectType.MoveObject|
                                                                    XuWorldObjectType.MoveWithSubObjects));
                
                foreach(GeoObject3D s in render_List)
		        {
			        if(s==null) continue;
			        s.Render(g_LightEnabled);
		        }

		        List<JdGeoObject3D> render_List2=GetJdGeoObjects3D((int)(XuWorldObjectType.FixedObject|
                                                                    XuWorldObjectType.FixedObjectWithSubObjects|
                                                                    XuWorldObjectType.MoveObject|
                                                                    XuWorldObjectType.MoveWithSubObjects));
                
                foreach(JdGeoObject3D s in render_List2)
		        {
			        if(s==null) continue;
			        s.Render(g_LightEnabled);
		        }

		        // Each pass sets its own states before drawing its objects; the defaults are
		        // restored afterwards.
		        if(RenderPasses.Count>0)
                {
                    foreach(RenderPass pass in RenderPasses)
                    {
                        pass.RenderStates.SetRenderStates();
                        foreach(GeoObject3D go in pass.ObjectList)
                        {
                            go.Render(g_LightEnabled);
                        }
                    }
			        DefaultRenderStates.SetRenderStates();
		        }
		        foreach(object o in g_TextObjects3D)
                {
                    JText t=(JText)o;
                    t.Render();
                }
	        }//=========================3D=Render=END=======================

	        if(g_Mode==2||g_Mode==1)
	        {
		        g_ModeCur=2;

    	        // Depth testing and lighting are off, so the overlay is drawn over the 3D scene in
    	        // sorted order.
    	        Gl.glDisable(Gl.GL_DEPTH_TEST);
    	        Gl.glDisable(Gl.GL_LIGHTING);
                Gl.glEnableClientState(Gl.GL_COLOR_ARRAY);
                Gl.glEnableClientState(Gl.GL_VERTEX_ARRAY);
                Gl.glEnableClientState(Gl.GL_TEXTURE_COORD_ARRAY);
		        Gl.glDisableClientState(Gl.GL_INDEX_ARRAY);
		        Gl.glDisableClientState(Gl.GL_NORMAL_ARRAY);

		        Gl.glDisableClientState(Gl.GL_EDGE_FLAG_ARRAY);

        // With g_ModeCur now 2, this loads the pixel-space orthographic projection.
        ResizeGL(g_Width,g_Height);

                // Copies the non-null 2D objects so they can be sorted for drawing without
                // reordering the stored lists.
                ArrayList tl=new ArrayList();

                foreach(object o in m_GeoObjects2D)
                {
                    if(o!=null) tl.Add(o);
                }
                ArrayList dtl=new ArrayList();
                foreach(JdGeoObject2D o in m_dGeoObjects2D)
                {
                    if(o!=null) dtl.Add(o);
                }

		        //sort for render order
                if(tl.Count>0 || dtl.Count>0)
		        {
                    // ArrayList.Sort uses the elements' IComparable implementations, which
                    // therefore decide what is drawn on top; elements without one make Sort throw
                    // InvalidOperationException.
                    tl.Sort();
                    dtl.Sort();
                    MinCheck objMinX=new MinCheck();
                    MinCheck objMinY=new MinCheck();
                    MinCheck texMinX=new MinCheck();
                    MaxCheck objMaxX=new MaxCheck();
                    MaxCheck objMaxY=new MaxCheck();
                    MaxCheck texMaxX=new MaxCheck();

			        //find MinX,Y MaxX,Y
			        bool FindMinMax=true;
			        // The bounds are rebuilt from the objects present this frame and written
			        // through the bound properties, replacing what AddGeoObject2D accumulated.
			        // getObjCoords and getScreenCoords then use these bounds.
			        if(FindMinMax)
			        {
                        foreach(object o in tl)
                        {
                            GeoObject2D t=(GeoObject2D)o;
                            objMinX.Check(t.Min.x);
                            objMinY.Check(t.Min.y);
                            objMaxX.Check(t.Max.x);
                            objMaxY.Check(t.Max.y);
                        }
                        foreach(JdGeoObject2D t in dtl)
                        {
                            objMinX.Check((float)t.Min.x);
                            objMinY.Check((float)t.Min.y);
                            objMaxX.Check((float)t.Max.x);
                            objMaxY.Check((float)t.Max.y);
                        }
                        g_Objects2DPMin=new JPoint2D((float)objMinX.GetMinVal(),(float)objMinY.GetMinVal());
                        g_Objects2DPMax=new JPoint2D((float)objMaxX.GetMaxVal(),(float)objMaxY.GetMaxVal());
                    }

			        {
                        foreach(object o in tl)
                        {
                            GeoObject2D t=(GeoObject2D)o;
    				        // Fits each object into the window minus g_BorderX and g_BorderY using
    				        // the shared bounds, so all 2D objects share one scale.
    				        t.AdjustToScreen(g_Width,g_Height,g_BorderX,g_BorderY,true,g_Objects2DPMin,g_Objects2DPMax);
                            t.Render();
                        }
                        foreach(JdGeoObject2D t in dtl)
                        {
                            t.AdjustToScreen(g_Width,g_Height,g_BorderX,g_BorderY,true,
                                new JdPoint2D(g_Objects2DPMin.x,g_Objects2DPMin.y),new JdPoint2D(g_Objects2DPMax.x,g_Objects2DPMax.y));
                            t.Render();
                        }
			        }
		        }

		        // With labels off, only the message text is drawn, so PostMessage output stays
		        // visible.
		        if(g_ShowText)
		        {
                    foreach(JText t in g_TextObjects2D)
                        t.Render();
		        }
		        else g_TextObjects2D[TextMessage].Render();
	        }//=========================2D=Render=END=======================

            // Presents the back buffer that both passes drew into.
            Gdi.SwapBuffers(g_hDC);
	        Gl.glFlush();
        }
	}
}
