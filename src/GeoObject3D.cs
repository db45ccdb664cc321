using System;
using System.Collections;
using Tao.OpenGl;

namespace Teltatro
{
    [Serializable]
    public class M2Node
    {
        public M2Node[] YAxis;

        public JStrongArrayG<GeoObject3D> Objects = new JStrongArrayG<GeoObject3D>();

        public M2Node()
        {

        }
    }

    [Serializable]
    public class M2Info
    {
        public int POrN;
        public int Idx1;
        public int Idx2;
        public long Idx3;

        public M2Info(int PorN, int Idx1, int Idx2, long Idx3)
        {
            this.POrN = PorN;
            this.Idx1 = Idx1;
            this.Idx2 = Idx2;
            this.Idx3 = Idx3;
        }

        public override string ToString()
        {
            return "[" + Idx1 + "," + Idx2 + "]";
        }
    }

    /// <summary>
    /// A tree of 3D drawing elements, the 3D twin of GeoObject2D without the screen fit. Each
    /// element holds one vertex set drawn through paired index buffers and primitive types, extra
    /// vertices used only for labels, child elements, phase elements and text labels. Positions
    /// pass through index-aligned stage arrays: ObjectTransform moves each child from m_UVertices
    /// into m_TVertices by its own matrix and those of its non-root ancestors; WorldTransform maps
    /// m_TVertices into m_WVertices with the root matrix and pushes them into the vertex buffer.
    /// Render draws them, then the children, then the labels.
    /// </summary>
    public class GeoObject3D
    {
    //========== Öffentliche Attribute: ======================================
        /// <summary>
        /// Public because the window names unnamed objects by their list index or id.
        /// </summary>
        public string m_Name = "";
        public string Name{
            get{return m_Name;}
            set{m_Name = value;}
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// Kept with Position and Rotation: its Position is the object's, its vLookAt and Up are
        /// +z and +y turned by the rotation (ObjectCam follows them).
        /// </summary>
        public JOrientation m_Orientation = new JOrientation();
        //------------------------------------------------------------------------
        private JPoint m_Position = new JPoint(0.0f, 0.0f, 0.0f);
        public JPoint Position{
            get{ return m_Position;}
            // Rebuilds the translation matrix; the transforms pick it up on their next run.
            set{ m_Position = value;
                 m_Orientation.Position = value;
                 m_mTranslation = JMatrix44.Translation3D(new Vector3(value.x, value.y, value.z));}
        }
        //------------------------------------------------------------------------
        private Vector3 m_Rotation = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>
        /// Degrees about x, y and z (RotationRightHandDEG).
        /// </summary>
        public Vector3 Rotation{
            get{ return m_Rotation;}
            set{ m_Rotation = value;
                 m_mRotation = JMatrix44.RotationRightHandDEG(m_Rotation);
                 m_Orientation.vLookAt = Vector3.TransformOrientation(new Vector3(0, 0, 1), m_mRotation);
                 m_Orientation.Up = Vector3.TransformOrientation(new Vector3(0, 1, 0), m_mRotation);}
        }
        //------------------------------------------------------------------------
        private int m_PointSize = 5;
        /// <summary>
        /// Passed to glPointSize in Render.
        /// </summary>
        public int PointSize{
            set{ m_PointSize = value;}
            get{ return m_PointSize;}
        }
        private float m_LineSize = 1.0f;
        /// <summary>
        /// Passed to glLineWidth in Render.
        /// </summary>
        public float LineSize{
            set{ m_LineSize = value;}
            get{ return m_LineSize;}
        }
        /// <summary>
        /// Gives every vertex of this element (not its children) the colour.
        /// </summary>
        public JColor Color{
            set{ for(int i = 0; i < m_VertexBuffer.m_nVertics; i++)
                 {
                     m_VertexBuffer.m_Colors[i*4]   = value.Red;
                     m_VertexBuffer.m_Colors[i*4+1] = value.Green;
                     m_VertexBuffer.m_Colors[i*4+2] = value.Blue;
                     m_VertexBuffer.m_Colors[i*4+3] = value.Alpha;
                 }}
        }
        //------------------------------------------------------------------------
        private JMatrix44 m_mTranslation;
        /// <summary>
        /// Built by the Rotation setter; ObjectCam reads it to turn its offset with the object.
        /// </summary>
        public JMatrix44 m_mRotation;
        //------------------------------------------------------------------------
        private JPoint[] m_UVertices = new JPoint[0];
        private JPoint[] m_TVertices = new JPoint[0];
        private JPoint[] m_WVertices = new JPoint[0];
        //------------------------------------------------------------------------
        /// <summary>
        /// The stage arrays share one index and are seeded with the constructor positions until
        /// ObjectTransform and WorldTransform overwrite them.
        /// </summary>
        public JPoint getUVertexPosition(int idx){return m_UVertices[idx];}
        public JPoint getTVertexPosition(int idx){return m_TVertices[idx];}
        public JPoint getWVertexPosition(int idx){return m_WVertices[idx];}
        //========================================================================
        private ArrayList m_UExtraVertices = new ArrayList();
        private JPoint[] m_TExtraVertices = new JPoint[0];
        private JPoint[] m_WExtraVertices = new JPoint[0];
        //------------------------------------------------------------------------
        public JPoint getUExtraVertexPosition(int idx){return (JPoint)m_UExtraVertices[idx];}
        public JPoint getTExtraVertexPosition(int idx){return m_TExtraVertices[idx];}
        public JPoint getWExtraVertexPosition(int idx){return m_WExtraVertices[idx];}
        /// <summary>
        /// Returns the new extra vertex's index, 0 on the first call. The derived arrays are
        /// refilled from the untransformed positions until the transforms run again.
        /// </summary>
        public int AddExtraVertex(JPoint Position)
        {
            m_UExtraVertices.Add(Position);
            m_TExtraVertices = new JPoint[m_UExtraVertices.Count];
            m_WExtraVertices = new JPoint[m_UExtraVertices.Count];
            for(int i = 0;i < m_UExtraVertices.Count; i++)
            {
                JPoint P =(JPoint)m_UExtraVertices[i];
                m_TExtraVertices[i] = P;
                m_WExtraVertices[i] = P;
            }
            return m_UExtraVertices.Count-1;
        }
        //========================================================================
        public bool ShowLabels = true;
        /// <summary>
        /// Boxed ObjText values in insertion order; ChangeText indexes this order.
        /// </summary>
        private ArrayList m_Texts = new ArrayList();
        //------------------------------------------------------------------------
        public void ChangeText(int idx, string Text)
        {
            // ObjText is a struct: the changed copy must be stored back.
            ObjText OText = (ObjText)m_Texts[idx];
            OText.Text = Text;
            m_Texts[idx] = OText;
        }
        //------------------------------------------------------------------------
        public void AddText(int idxPos, string Text , JColor Color, bool Koords, bool FromExtraVertices)
        {
            AddText(idxPos, Text, Color, Koords, FromExtraVertices, 10);
        }
        /// <summary>
        /// Labels main vertex idxPos, with its untransformed coordinates appended when Koords is set.
        /// </summary>
        public void AddTextFromVertex(int idxPos, string Text, bool Koords, JColor Color, int FontSize)
        {
            AddText(idxPos, Text, Color, Koords, false, FontSize);
        }
        private void AddText(int idxPos, string Text , JColor Color, bool Koords, bool FromExtraVertices, int FontSize)
        {
            // The coordinates come from the untransformed positions, rounded to two places:
            // (1.234, 5.678, 0) appends " 1.23/5.68/0".
            string Out = "";
            if(Koords)
            {   JPoint P;
                if(FromExtraVertices) P = (JPoint)m_UExtraVertices[idxPos];
                else P = m_UVertices[idxPos];
                Out = " " + (float)Math.Round(P.x,2) + "/" + (float)Math.Round(P.y,2) + "/" + (float)Math.Round(P.z,2);
            }
            // Extra-vertex indices are stored as -index-1; Render decodes them with -(idxPos+1).
            if(FromExtraVertices) idxPos = -idxPos-1;
            m_Texts.Add(new ObjText(idxPos,Text+Out,Color,FontSize));
        }
        //------------------------------------------------------------------------
        public void LabelAllPoints(JColor Color)
        {for (int i=0;i<m_UVertices.Length;i++)
           AddText(i,"",Color,true,false);}
        //========================================================================
        public ArrayList m_SubObjects = new ArrayList();
        /// <summary>
        /// Sets the child's parent link and returns the new count.
        /// </summary>
        public int addSubObject(GeoObject3D SubObject)
        {
            m_SubObjects.Add(SubObject);
            SubObject.m_Parent = this;
            return m_SubObjects.Count;
        }
        public GeoObject3D getSubObject(int index)
        {
            return (GeoObject3D) m_SubObjects[index];
        }
        /// <summary>
        /// Replaces the entry without setting the new element's m_Parent.
        /// </summary>
        public void setSubObject(int index, GeoObject3D Obj)
        {
            m_SubObjects[index] = Obj;
        }
        public long nSubObjects
        {
            get{return m_SubObjects.Count;}
        }
        //------------------------------------------------------------------------
        public ArrayList m_Phases = new ArrayList();// verschiedenen Geometrien
        public int m_Phase_cur;
        private int addPhase(ref GeoObject3D ObjPhase)
        {
            m_Phases.Add(ObjPhase);
            return m_Phases.Count;
        }
        //========================================================================
        public JImage m_Texture = null;
        /// <summary>
        /// Assigning a non-null image loads it with the texture manager; null turns texturing off
        /// in Render.
        /// </summary>
        public JImage Texture
        {get{return m_Texture;}
         set{if(value != null) JTextureManager.LoadTexture(value);
             m_Texture = value;}
        }
        //========================================================================
        /// <summary>
        /// Index buffer i is drawn as m_PrimitiveTypes[i].
        /// </summary>
        public IndexBuffer[] m_IndexBuffers;
        /// <summary>
        /// Positions (world positions after WorldTransform), colours, texture coordinates and
        /// normals that Render draws.
        /// </summary>
        public VertexBuffer m_VertexBuffer;
        public PrimitiveTypes[] m_PrimitiveTypes;
        public bool TransformedObject = false;
        public bool TransformedWorld = false;
        /// <summary>
        /// Assigned by addSubObject.
        /// </summary>
        public GeoObject3D m_Parent;
        //------------------------------------------------------------------------
        /// <summary>
        /// An element that draws nothing of its own (a single NONE primitive over no vertices):
        /// a holder for sub objects.
        /// </summary>
        public GeoObject3D(string Name)
        {
            this.Name = Name;
            m_PrimitiveTypes = new PrimitiveTypes[1];
            m_PrimitiveTypes[0] = PrimitiveTypes.NONE;
            m_VertexBuffer = new VertexBuffer(new JVertex[0]);
            m_IndexBuffers = new IndexBuffer[1];
            m_IndexBuffers[0] = new IndexBuffer(0);
            Position = new JPoint(0.0f, 0.0f, 0.0f);
            Rotation = new Vector3(0.0f, 0.0f, 0.0f);
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// Only POINTS and LINE_STRIP: the indices list the positions in order, all in one colour.
        /// </summary>
        public GeoObject3D(string Name, JPoint[] VertexPositions, JColor Color, PrimitiveTypes PrimitiveType)
        {
            if(PrimitiveType != PrimitiveTypes.POINTS &&
               PrimitiveType != PrimitiveTypes.LINE_STRIP)
               throw new Exception("only Points & LineSTRIP allowed as"+
                                   " PrimitiveType in thist Konstruktor of GeoObject3D!");
            JVertex[] Vertices = new JVertex[VertexPositions.Length];
            int k = 0;
            foreach (JPoint P in VertexPositions)
                Vertices[k++] = new JVertex(P,Color);
            Init(Name, new JPoint(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), Vertices,
                 new IndexBuffer[]{new IndexBuffer(Vertices.Length)}, new PrimitiveTypes[]{PrimitiveType}, null);
        }
        //------------------------------------------------------------------------
        public GeoObject3D(string Name, JPoint Position, Vector3 Rotation,
                           JVertex[] Vertices, IndexBuffer Indices, PrimitiveTypes PrimitiveType, JImage Texture)
        {
            Init(Name, Position, Rotation, Vertices,
                 new IndexBuffer[]{Indices}, new PrimitiveTypes[]{PrimitiveType}, Texture);
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// Index buffer i is drawn as PrimitiveTypes[i]; the arrays are stored, not copied.
        /// </summary>
        public GeoObject3D(string Name, JPoint Position, Vector3 Rotation,
                           JVertex[] Vertices, IndexBuffer[] Indices, PrimitiveTypes[] PrimitiveTypes, JImage Texture)
        {
            Init(Name, Position, Rotation, Vertices, Indices, PrimitiveTypes, Texture);
        }
        //------------------------------------------------------------------------
        private void Init(string Name, JPoint Position, Vector3 Rotation,
                          JVertex[] Vertices, IndexBuffer[] Indices, PrimitiveTypes[] PrimitiveTypes, JImage Texture)
        {
            this.Name = Name;
            this.Position = Position;
            this.Rotation = Rotation;
            m_PrimitiveTypes = PrimitiveTypes;
            m_IndexBuffers = Indices;
            // Stored without loading: Render's setTexture loads it once a GL context is current.
            m_Texture = Texture;
            m_VertexBuffer = new VertexBuffer(Vertices);
            m_UVertices = new JPoint[Vertices.Length];
            m_TVertices = new JPoint[Vertices.Length];
            m_WVertices = new JPoint[Vertices.Length];
            for(int i = 0;i < Vertices.Length; i++)
            {
                JPoint P = Vertices[i].Position;
                m_UVertices[i] = P;
                m_TVertices[i] = P;
                m_WVertices[i] = P;
            }
        }
        //========================================================================
        public void ObjectTransform()
        {
            // The root passes true: its own vertices stay, WorldTransform applies its matrix.
            ObjectTransform1(true);
            TransformedObject = true;
        }
        /// <summary>
        /// KeepOwnVertices marks the element whose own geometry stays put. Children recurse first, so a
        /// grandchild's m_TVertices get its own matrix before the parent's is applied on top.
        /// </summary>
        private void ObjectTransform1(bool KeepOwnVertices)
        {
            //-----------  Bearbeitung der Kindobjekte  ------------------
            foreach(GeoObject3D GObj in m_SubObjects)
                GObj.ObjectTransform1(false);
            //----------------  Eigene Bearbeitung ------------------------
            if(!KeepOwnVertices)
            {
                JMatrix44 M = m_mRotation*m_mTranslation; // erst rotieren, dann verschieben
                // Restarts from the untransformed positions, so repeated calls do not compound.
                for (int i = 0;i < m_UVertices.Length ;i++)
                    m_TVertices[i] = m_UVertices[i];
                for (int i = 0;i < m_UExtraVertices.Count ;i++)
                    m_TExtraVertices[i] = (JPoint)m_UExtraVertices[i];
                ObjectTransform2(M);
            }
            //----------- Bearbeitung der Phasen Objekt(e) of this  ------------------
            foreach(GeoObject3D GObj in m_Phases)
                GObj.ObjectTransform1(true);
        }
        //========================================================================
        private void ObjectTransform2(JMatrix44 M)
        {
            // Applies M on top of the current m_TVertices and passes it to every descendant.
            for(int i = 0; i < m_TVertices.Length ;i++)
                m_TVertices[i] = JPoint.TransformPoint(m_TVertices[i],M);
            for (int i = 0;i < m_TExtraVertices.Length ;i++)
                m_TExtraVertices[i] = JPoint.TransformPoint(m_TExtraVertices[i],M);
            foreach(GeoObject3D SubObj in this.m_SubObjects)
                SubObj.ObjectTransform2(M);
        }
        //========================================================================
        public void WorldTransform()
        {
            // Only the root's matrix is used; children are placed relative to it by
            // ObjectTransform.
            JMatrix44 M = m_mRotation*m_mTranslation;
            WorldTransform1(M);
            //-----------  Bearbeitung der Subobjekte  ------------------
            foreach(GeoObject3D GObj in m_SubObjects)
                GObj.WorldTransform1(M);
            //-----------  Bearbeitung der Phasen Objekt(e) of this  ------------------
            foreach(GeoObject3D GObj in m_Phases)
                GObj.WorldTransform1(M);
            TransformedWorld = true;
        }
        private void WorldTransform1(JMatrix44 M)
        {
            if(m_PrimitiveTypes.Length == 0) return;
            //----------------  Eigene Bearbeitung ------------------------
            for(int i = 0; i < m_TVertices.Length ;i++)
                m_WVertices[i] = JPoint.TransformPoint(m_TVertices[i],M);
            for (int i = 0;i < m_TExtraVertices.Length ;i++)
                m_WExtraVertices[i] = JPoint.TransformPoint(m_TExtraVertices[i],M);
            //--------- Nun muss der Vertex-Buffer neu angelegt werden: ------------
            m_VertexBuffer.UpdateVertexPositions(m_WVertices);
            //-----------  Bearbeitung der Kindobjekte  ------------------
            foreach(GeoObject3D SubObj in this.m_SubObjects)
                SubObj.WorldTransform1(M);
        }
        //========================================================================
        /// <summary>
        /// Draws the vertex buffer with its colours, with its normals when LightEnabled and with
        /// its texture coordinates when a texture is set, then the children, then the labels at
        /// their world positions. Expects GL_VERTEX_ARRAY enabled; the other client arrays it
        /// enables are disabled again before the children draw.
        /// </summary>
        public void Render(bool LightEnabled)
        {
            //-----------------  Zeichnungen des Objektes -------------------
            if(m_PrimitiveTypes.Length == 0) return;
            if(m_Texture == null) Gl.glDisable(Gl.GL_TEXTURE_2D);
            else{
                    Gl.glEnable(Gl.GL_TEXTURE_2D);
                    JTextureManager.setTexture(m_Texture);
                    Gl.glEnableClientState(Gl.GL_TEXTURE_COORD_ARRAY);
                    Gl.glTexCoordPointer(2, Gl.GL_FLOAT, 0, m_VertexBuffer.m_TexturCoords);
                }
            if(LightEnabled)
            {
                Gl.glEnableClientState(Gl.GL_NORMAL_ARRAY);
                Gl.glNormalPointer(Gl.GL_FLOAT, 0, m_VertexBuffer.m_Normals);
            }
            Gl.glEnableClientState(Gl.GL_COLOR_ARRAY);
            Gl.glColorPointer(4, Gl.GL_FLOAT, 0, m_VertexBuffer.m_Colors);
            Gl.glVertexPointer(3, Gl.GL_FLOAT, 0, m_VertexBuffer.m_Positions);
            Gl.glLineWidth(m_LineSize);
            Gl.glPointSize(m_PointSize);
            for(int i = 0;i <m_IndexBuffers.Length ;i++)
            {
                int[] Indices = m_IndexBuffers[i].m_Indices;
                switch(m_PrimitiveTypes[i])
                {
                    case PrimitiveTypes.POINTS:         Gl.glDrawElements(Gl.GL_POINTS,         Indices.Length, Gl.GL_UNSIGNED_INT, Indices); break;
                    case PrimitiveTypes.LINES:          Gl.glDrawElements(Gl.GL_LINES,          Indices.Length, Gl.GL_UNSIGNED_INT, Indices); break;
                    case PrimitiveTypes.LINE_STRIP:     Gl.glDrawElements(Gl.GL_LINE_STRIP,     Indices.Length, Gl.GL_UNSIGNED_INT, Indices); break;
                    case PrimitiveTypes.LINE_LOOP:      Gl.glDrawElements(Gl.GL_LINE_LOOP,      Indices.Length, Gl.GL_UNSIGNED_INT, Indices); break;
                    case PrimitiveTypes.TRIANGLES:      Gl.glDrawElements(Gl.GL_TRIANGLES,      Indices.Length, Gl.GL_UNSIGNED_INT, Indices); break;
                    case PrimitiveTypes.TRIANGLE_STRIP: Gl.glDrawElements(Gl.GL_TRIANGLE_STRIP, Indices.Length, Gl.GL_UNSIGNED_INT, Indices); break;
                    case PrimitiveTypes.TRIANGLE_FAN:   Gl.glDrawElements(Gl.GL_TRIANGLE_FAN,   Indices.Length, Gl.GL_UNSIGNED_INT, Indices); break;
                    case PrimitiveTypes.QUADS:          Gl.glDrawElements(Gl.GL_QUADS,          Indices.Length, Gl.GL_UNSIGNED_INT, Indices); break;
                    case PrimitiveTypes.QUAD_STRIP:     Gl.glDrawElements(Gl.GL_QUAD_STRIP,     Indices.Length, Gl.GL_UNSIGNED_INT, Indices); break;
                    // GL_POLYGON fills correctly only for convex outlines.
                    case PrimitiveTypes.POLYGON_CONVEX: Gl.glDrawElements(Gl.GL_POLYGON,        Indices.Length, Gl.GL_UNSIGNED_INT, Indices); break;
                    case PrimitiveTypes.NONE: break;
                }
            }
            Gl.glDisableClientState(Gl.GL_COLOR_ARRAY);
            if(LightEnabled) Gl.glDisableClientState(Gl.GL_NORMAL_ARRAY);
            if(m_Texture != null) Gl.glDisableClientState(Gl.GL_TEXTURE_COORD_ARRAY);
            //----------------------------------------------------
            foreach(GeoObject3D SubObj in this.m_SubObjects) SubObj.Render(LightEnabled);
            //----------------------------------------------------
            if(ShowLabels)
            {
                // As in GeoObject2D, FontSize is not consulted: every label uses Helvetica 10.
                foreach(ObjText Text in m_Texts)
                {   if(Text.idxPos >= 0)
                    JText.Render(Text.Text,m_WVertices[Text.idxPos],Text.Color,
                                           JTEXT_FONTS.GLUT_BITMAP_HELVETICA_10);
                    else
                    JText.Render(Text.Text,m_WExtraVertices[-(Text.idxPos+1)],Text.Color,
                                           JTEXT_FONTS.GLUT_BITMAP_HELVETICA_10);
                }
            }
        }
        //========================================================================
        public override string ToString()
        {   string Out = "";
            Out += "Name        : "+ m_Name +"\n";
            Out += "nVertices   : "+ m_UVertices.Length +"\n";
            Out += "nSubObjects : "+ m_SubObjects.Count +"\n";
            Out += "Obj.Transf. : "+ TransformedObject +"\n";
            Out += "Wrl.Transf. : "+ TransformedWorld +"\n";
            return Out;
        }
        //========================================================================
        public void OutIndices()
        {
            for(int i = 0;i < m_IndexBuffers.Length;i++)
                J.LOG("PType: "+m_PrimitiveTypes[i]+"  IB["+i+"]:"+m_IndexBuffers[i]);
        }
        public void OutUVertices()
        {
            J.LOG("Vertices Untransformiert (lokale Objektkoordinaten");
            for(int i = 0;i < m_UVertices.Length;i++) J.LOG(m_UVertices[i]);
        }
        public void OutTVertices()
        {
            J.LOG("Vertices Transformiert (Absolute Objektkoordinaten");
            for(int i = 0;i < m_TVertices.Length;i++) J.LOG(m_TVertices[i]);
        }
        public void OutWVertices()
        {
            J.LOG("Vertices Transformiert (Weltkoordinaten");
            for(int i = 0;i < m_WVertices.Length;i++) J.LOG(m_WVertices[i]);
        }
        //========================================================================
    }//class GeoObject3D
}
