using System;
using System.Collections;
using Tao.OpenGl;

namespace Teltatro
{
    /// <summary>
    /// Double twin of GeoObject3D, the way JdGeoObject2D mirrors GeoObject2D: the same tree,
    /// stages and labels with JdPoint positions, a dVector3 rotation in degrees and a
    /// JdVertexBuffer to draw from.
    /// </summary>
    public class JdGeoObject3D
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
        /// +z and +y turned by the rotation.
        /// </summary>
        public JdOrientation m_Orientation = new JdOrientation();
        //------------------------------------------------------------------------
        private JdPoint m_Position = new JdPoint(0, 0, 0);
        public JdPoint Position{
            get{ return m_Position;}
            // Rebuilds the translation matrix; the transforms pick it up on their next run.
            set{ m_Position = value;
                 m_Orientation.Position = value;
                 m_mTranslation = JdMatrix44.Translation3D(new dVector3(value.x, value.y, value.z));}
        }
        //------------------------------------------------------------------------
        private dVector3 m_Rotation = new dVector3(0, 0, 0);
        /// <summary>
        /// Degrees about x, y and z (RotationRightHandDEG).
        /// </summary>
        public dVector3 Rotation{
            get{ return m_Rotation;}
            set{ m_Rotation = value;
                 m_mRotation = JdMatrix44.RotationRightHandDEG(m_Rotation);
                 m_Orientation.vLookAt = dVector3.TransformOrientation(new dVector3(0, 0, 1), m_mRotation);
                 m_Orientation.Up = dVector3.TransformOrientation(new dVector3(0, 1, 0), m_mRotation);}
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
        private JdMatrix44 m_mTranslation;
        /// <summary>
        /// Built by the Rotation setter.
        /// </summary>
        public JdMatrix44 m_mRotation;
        //------------------------------------------------------------------------
        private JdPoint[] m_UVertices = new JdPoint[0];
        private JdPoint[] m_TVertices = new JdPoint[0];
        private JdPoint[] m_WVertices = new JdPoint[0];
        //------------------------------------------------------------------------
        /// <summary>
        /// The stage arrays share one index and are seeded with the constructor positions until
        /// ObjectTransform and WorldTransform overwrite them.
        /// </summary>
        public JdPoint getUVertexPosition(int idx){return m_UVertices[idx];}
        public JdPoint getTVertexPosition(int idx){return m_TVertices[idx];}
        public JdPoint getWVertexPosition(int idx){return m_WVertices[idx];}
        //========================================================================
        private ArrayList m_UExtraVertices = new ArrayList();
        private JdPoint[] m_TExtraVertices = new JdPoint[0];
        private JdPoint[] m_WExtraVertices = new JdPoint[0];
        //------------------------------------------------------------------------
        public JdPoint getUExtraVertexPosition(int idx){return (JdPoint)m_UExtraVertices[idx];}
        public JdPoint getTExtraVertexPosition(int idx){return m_TExtraVertices[idx];}
        public JdPoint getWExtraVertexPosition(int idx){return m_WExtraVertices[idx];}
        /// <summary>
        /// Returns the new extra vertex's index, 0 on the first call. The derived arrays are
        /// refilled from the untransformed positions until the transforms run again.
        /// </summary>
        public int AddExtraVertex(JdPoint Position)
        {
            m_UExtraVertices.Add(Position);
            m_TExtraVertices = new JdPoint[m_UExtraVertices.Count];
            m_WExtraVertices = new JdPoint[m_UExtraVertices.Count];
            for(int i = 0;i < m_UExtraVertices.Count; i++)
            {
                JdPoint P =(JdPoint)m_UExtraVertices[i];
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
            {   JdPoint P;
                if(FromExtraVertices) P = (JdPoint)m_UExtraVertices[idxPos];
                else P = m_UVertices[idxPos];
                Out = " " + Math.Round(P.x,2) + "/" + Math.Round(P.y,2) + "/" + Math.Round(P.z,2);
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
        public int addSubObject(JdGeoObject3D SubObject)
        {
            m_SubObjects.Add(SubObject);
            SubObject.m_Parent = this;
            return m_SubObjects.Count;
        }
        public JdGeoObject3D getSubObject(int index)
        {
            return (JdGeoObject3D) m_SubObjects[index];
        }
        /// <summary>
        /// Replaces the entry without setting the new element's m_Parent.
        /// </summary>
        public void setSubObject(int index, JdGeoObject3D Obj)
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
        private int addPhase(ref JdGeoObject3D ObjPhase)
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
        public JdVertexBuffer m_VertexBuffer;
        public PrimitiveTypes[] m_PrimitiveTypes;
        public bool TransformedObject = false;
        public bool TransformedWorld = false;
        /// <summary>
        /// Set by the window when it puts the object into a moving (true) or fixed (false) list.
        /// </summary>
        public bool IsMoveObject = false;
        /// <summary>
        /// Assigned by addSubObject.
        /// </summary>
        public JdGeoObject3D m_Parent;
        //------------------------------------------------------------------------
        /// <summary>
        /// An element that draws nothing of its own (a single NONE primitive over no vertices):
        /// a holder for sub objects.
        /// </summary>
        public JdGeoObject3D(string Name)
        {
            this.Name = Name;
            m_PrimitiveTypes = new PrimitiveTypes[1];
            m_PrimitiveTypes[0] = PrimitiveTypes.NONE;
            m_VertexBuffer = new JdVertexBuffer(new JdVertex[0]);
            m_IndexBuffers = new IndexBuffer[1];
            m_IndexBuffers[0] = new IndexBuffer(0);
            Position = new JdPoint(0, 0, 0);
            Rotation = new dVector3(0, 0, 0);
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// Only POINTS and LINE_STRIP: the indices list the positions in order, all in one colour.
        /// </summary>
        public JdGeoObject3D(string Name, JdPoint[] VertexPositions, JColor Color, PrimitiveTypes PrimitiveType)
        {
            if(PrimitiveType != PrimitiveTypes.POINTS &&
               PrimitiveType != PrimitiveTypes.LINE_STRIP)
               throw new Exception("only Points & LineSTRIP allowed as"+
                                   " PrimitiveType in thist Konstruktor of JdGeoObject3D!");
            JdVertex[] Vertices = new JdVertex[VertexPositions.Length];
            int k = 0;
            foreach (JdPoint P in VertexPositions)
                Vertices[k++] = new JdVertex(P,Color);
            Init(Name, new JdPoint(0, 0, 0), new dVector3(0, 0, 0), Vertices,
                 new IndexBuffer[]{new IndexBuffer(Vertices.Length)}, new PrimitiveTypes[]{PrimitiveType}, null);
        }
        //------------------------------------------------------------------------
        public JdGeoObject3D(string Name, JdPoint Position, dVector3 Rotation,
                             JdVertex[] Vertices, IndexBuffer Indices, PrimitiveTypes PrimitiveType, JImage Texture)
        {
            Init(Name, Position, Rotation, Vertices,
                 new IndexBuffer[]{Indices}, new PrimitiveTypes[]{PrimitiveType}, Texture);
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// Index buffer i is drawn as PrimitiveTypes[i]; the arrays are stored, not copied.
        /// </summary>
        public JdGeoObject3D(string Name, JdPoint Position, dVector3 Rotation,
                             JdVertex[] Vertices, IndexBuffer[] Indices, PrimitiveTypes[] PrimitiveTypes, JImage Texture)
        {
            Init(Name, Position, Rotation, Vertices, Indices, PrimitiveTypes, Texture);
        }
        //------------------------------------------------------------------------
        private void Init(string Name, JdPoint Position, dVector3 Rotation,
                          JdVertex[] Vertices, IndexBuffer[] Indices, PrimitiveTypes[] PrimitiveTypes, JImage Texture)
        {
            this.Name = Name;
            this.Position = Position;
            this.Rotation = Rotation;
            m_PrimitiveTypes = PrimitiveTypes;
            m_IndexBuffers = Indices;
            // Stored without loading: Render's setTexture loads it once a GL context is current.
            m_Texture = Texture;
            m_VertexBuffer = new JdVertexBuffer(Vertices);
            m_UVertices = new JdPoint[Vertices.Length];
            m_TVertices = new JdPoint[Vertices.Length];
            m_WVertices = new JdPoint[Vertices.Length];
            for(int i = 0;i < Vertices.Length; i++)
            {
                JdPoint P = Vertices[i].Position;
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
            foreach(JdGeoObject3D GObj in m_SubObjects)
                GObj.ObjectTransform1(false);
            //----------------  Eigene Bearbeitung ------------------------
            if(!KeepOwnVertices)
            {
                JdMatrix44 M = m_mRotation*m_mTranslation; // erst rotieren, dann verschieben
                // Restarts from the untransformed positions, so repeated calls do not compound.
                for (int i = 0;i < m_UVertices.Length ;i++)
                    m_TVertices[i] = m_UVertices[i];
                for (int i = 0;i < m_UExtraVertices.Count ;i++)
                    m_TExtraVertices[i] = (JdPoint)m_UExtraVertices[i];
                ObjectTransform2(M);
            }
            //----------- Bearbeitung der Phasen Objekt(e) of this  ------------------
            foreach(JdGeoObject3D GObj in m_Phases)
                GObj.ObjectTransform1(true);
        }
        //========================================================================
        private void ObjectTransform2(JdMatrix44 M)
        {
            // Applies M on top of the current m_TVertices and passes it to every descendant.
            for(int i = 0; i < m_TVertices.Length ;i++)
                m_TVertices[i] = JdPoint.TransformPoint(m_TVertices[i],M);
            for (int i = 0;i < m_TExtraVertices.Length ;i++)
                m_TExtraVertices[i] = JdPoint.TransformPoint(m_TExtraVertices[i],M);
            foreach(JdGeoObject3D SubObj in this.m_SubObjects)
                SubObj.ObjectTransform2(M);
        }
        //========================================================================
        public void WorldTransform()
        {
            // Only the root's matrix is used; children are placed relative to it by
            // ObjectTransform.
            JdMatrix44 M = m_mRotation*m_mTranslation;
            WorldTransform1(M);
            //-----------  Bearbeitung der Subobjekte  ------------------
            foreach(JdGeoObject3D GObj in m_SubObjects)
                GObj.WorldTransform1(M);
            //-----------  Bearbeitung der Phasen Objekt(e) of this  ------------------
            foreach(JdGeoObject3D GObj in m_Phases)
                GObj.WorldTransform1(M);
            TransformedWorld = true;
        }
        private void WorldTransform1(JdMatrix44 M)
        {
            if(m_PrimitiveTypes.Length == 0) return;
            //----------------  Eigene Bearbeitung ------------------------
            for(int i = 0; i < m_TVertices.Length ;i++)
                m_WVertices[i] = JdPoint.TransformPoint(m_TVertices[i],M);
            for (int i = 0;i < m_TExtraVertices.Length ;i++)
                m_WExtraVertices[i] = JdPoint.TransformPoint(m_TExtraVertices[i],M);
            //--------- Nun muss der Vertex-Buffer neu angelegt werden: ------------
            m_VertexBuffer.UpdateVertexPositions(m_WVertices);
            //-----------  Bearbeitung der Kindobjekte  ------------------
            foreach(JdGeoObject3D SubObj in this.m_SubObjects)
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
                    Gl.glTexCoordPointer(2, Gl.GL_DOUBLE, 0, m_VertexBuffer.m_TexturCoords);
                }
            if(LightEnabled)
            {
                Gl.glEnableClientState(Gl.GL_NORMAL_ARRAY);
                Gl.glNormalPointer(Gl.GL_DOUBLE, 0, m_VertexBuffer.m_Normals);
            }
            Gl.glEnableClientState(Gl.GL_COLOR_ARRAY);
            Gl.glColorPointer(4, Gl.GL_FLOAT, 0, m_VertexBuffer.m_Colors);
            Gl.glVertexPointer(3, Gl.GL_DOUBLE, 0, m_VertexBuffer.m_Positions);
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
            foreach(JdGeoObject3D SubObj in this.m_SubObjects) SubObj.Render(LightEnabled);
            //----------------------------------------------------
            if(ShowLabels)
            {
                // As in GeoObject2D, FontSize is not consulted: every label uses Helvetica 10.
                foreach(ObjText Text in m_Texts)
                {   JdPoint P;
                    if(Text.idxPos >= 0) P = m_WVertices[Text.idxPos];
                    else P = m_WExtraVertices[-(Text.idxPos+1)];
                    JText.Render(Text.Text,new JPoint((float)P.x,(float)P.y,(float)P.z),Text.Color,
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
    }//class JdGeoObject3D
}
