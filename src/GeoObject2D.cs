/*
 * Models a tree of 2D drawing elements. Each element holds one vertex set drawn through paired
 * index buffers and primitive types, plus extra vertices used only for labels, child elements,
 * phase elements and text labels. Positions pass through index-aligned stage arrays in a fixed
 * order. ObjectTransform moves each child from m_UVertices into m_TVertices by its own matrix and
 * those of its non-root ancestors; WorldTransform maps m_TVertices into m_WVertices with the root
 * matrix; AdjustToScreen fits m_WVertices into bordered window positions (m_WiVertices) and
 * y-flipped screen positions (m_SVertices). Render draws the positions last pushed into the vertex
 * buffer, then the children, then the labels.
 */
using System;
using System.Collections;
using Tao.OpenGl;

namespace Teltatro
{

/// <summary>
/// A label tied to one vertex: a non-negative idxPos indexes the main vertices, and a negative one
/// stands for an extra vertex (see AddText).
/// </summary>
public struct ObjText
{
    public int idxPos;
    public string Text;
    public JColor Color ;
    public int FontSize;
    /// <summary>
    /// Sets the default font size of 10.
    /// </summary>
    public ObjText (int idxPos, string Text, JColor Color)
    {
        this.idxPos = idxPos;
        this.Text = Text;
        this.Color = Color;
        this.FontSize = 10;
    }
    public ObjText (int idxPos, string Text, JColor Color, int FontSize)
    {
        this.idxPos = idxPos;
        this.Text = Text;
        this.Color = Color;
        this.FontSize = FontSize;
    }
}

/// <summary>
/// Instances compare by ZValue through IComparable, so an ArrayList of elements can be put in
/// ascending ZValue order with Sort.
/// </summary>
public class GeoObject2D : IComparable
{
//========== Öffentliche Attribute: ======================================
    public JPoint2D[][] m_TexturCoors;
    public JColor[] m_Colors;

    private string m_Name = "";
    public string Name{
        get{return m_Name;}
        set{m_Name = value;}
    }
    //------------------------------------------------------------------------
    private JPoint2D m_Position = new JPoint2D(0.0f, 0.0f);
    public JPoint2D Position{
        get{ return m_Position;} 
        // Assigning rebuilds the translation matrix, and the transforms only pick it up on their
        // next run; the constructors set Position through this property so the matrix always
        // exists.
        set{ m_Position = value;
             m_mTranslation = JMatrix33.Translation2D((Vector2)m_Position);}
    }
    //------------------------------------------------------------------------
    private float m_Rotation = 0.0f;
    public float Rotation{
        get{ return m_Rotation;} 
        // The value goes to Rotation2DDEG, and the resulting rotation matrix is used by the next
        // ObjectTransform or WorldTransform.
        set{ m_Rotation = value;
             m_mRotation =JMatrix33.Rotation2DDEG(m_Rotation);}
    }
    /// <summary>
    /// Read only by CompareTo for ordering; it is never passed to OpenGL here.
    /// </summary>
    public float ZValue = 1.0f;
    //------------------------------------------------------------------------
    private int m_PointSize = 5;
    /// <summary>
    /// Passed to glPointSize before each POINTS batch in Render; the other primitive types ignore
    /// it.
    /// </summary>
    public int PointSize{
        set{ m_PointSize = value;} 
        get{ return m_PointSize;}
    }
    //------------------------------------------------------------------------
    private JMatrix33 m_mTranslation;
    private JMatrix33 m_mRotation;
    //------------------------------------------------------------------------
    private int LinePatternEnum;
    private int Polygonpattern;
    //------------------------------------------------------------------------
    private MaxCheck MaxX = new MaxCheck();
    private MaxCheck MaxY = new MaxCheck();
    private MinCheck MinX = new MinCheck();
    private MinCheck MinY = new MinCheck();
    /// <summary>
    /// The getter has a side effect: it feeds every child's Min into this object's trackers before
    /// reading them. WorldTransform resets the trackers to the world positions (extra vertices
    /// included); until then they reflect every coordinate checked so far, and the children's.
    /// </summary>
    public JPoint2D Min 
    {get{
         foreach(GeoObject2D Obj in m_SubObjects)
         {MinX.Check(Obj.Min.x);
          MinY.Check(Obj.Min.y);}
         return new JPoint2D((float)MinX.GetMinVal(),
                           (float)MinY.GetMinVal());}}
    /// <summary>
    /// Mirrors Min and feeds each child's Max first, so reading Max recurses through the whole
    /// subtree.
    /// </summary>
    public JPoint2D Max  
    {get{  foreach(GeoObject2D Obj in m_SubObjects)
         {MaxX.Check(Obj.Max.x);
          MaxY.Check(Obj.Max.y);}      
         return new JPoint2D((float)MaxX.GetMaxVal(),
                           (float)MaxY.GetMaxVal());}}    
    //------------------------------------------------------------------------
    private JPoint2D[] m_UVertices = new JPoint2D[0];
    //------------------------------------------------------------------------
    private JPoint2D[] m_TVertices = new JPoint2D[0];
    //------------------------------------------------------------------------
    private JPoint2D[] m_WVertices = new JPoint2D[0];
    //------------------------------------------------------------------------
    private JPoint2D[] m_WiVertices = new JPoint2D[0];
    //------------------------------------------------------------------------
    private JPoint2D[] m_SVertices = new JPoint2D[0];
    //------------------------------------------------------------------------
    public JPoint2D getUVertexPosition(int idx){return m_UVertices[idx];}
    /// <summary>
    /// The five stage arrays share one index, so entry i of each is vertex i at a later stage. All
    /// of them are seeded with the constructor positions until ObjectTransform, WorldTransform and
    /// AdjustToScreen overwrite them.
    /// </summary>
    public JPoint2D getTVertexPosition(int idx){return m_TVertices[idx];}
    public JPoint2D getWVertexPosition(int idx){return m_WVertices[idx];}
    public JPoint2D getWiVertexPosition(int idx){return m_WiVertices[idx];}
    public JPoint2D getSVertexPosition(int idx){return m_SVertices[idx];}
    //========================================================================
    private ArrayList m_UExtraVertices = new ArrayList();
    //------------------------------------------------------------------------
    private JPoint2D[] m_TExtraVertices = new JPoint2D[0];
    //------------------------------------------------------------------------
    private JPoint2D[] m_WExtraVertices = new JPoint2D[0];
    //------------------------------------------------------------------------
    private JPoint2D[] m_WiExtraVertices = new JPoint2D[0];
    //------------------------------------------------------------------------
    private JPoint2D[] m_SExtraVertices = new JPoint2D[0];
    //------------------------------------------------------------------------
    public JPoint2D getUExtraVertexPosition(int idx){
           // Unboxes the value from the ArrayList; an index out of range throws
           // ArgumentOutOfRangeException.
           return (JPoint2D)m_UExtraVertices[idx];}
    public JPoint2D getTExtraVertexPosition(int idx){return m_TExtraVertices[idx];}
    public JPoint2D getWExtraVertexPosition(int idx){return m_WExtraVertices[idx];}
    public JPoint2D getWiExtraVertexPosition(int idx){return m_WiExtraVertices[idx];}
    public JPoint2D getSExtraVertexPosition(int idx){return m_SExtraVertices[idx];}
    /// <summary>
    /// Returns the new extra vertex's index, 0 on the first call. All four derived arrays are
    /// reallocated and refilled from the untransformed positions, so any transformed or screen
    /// positions of earlier extra vertices are replaced by raw ones until the transforms and
    /// AdjustToScreen run again.
    /// </summary>
    public int AddExtraVertex(JPoint2D Position)
    {
        // Extends the bounds with the raw position, so the default fit in AdjustToScreen includes
        // it.
        MinX.Check(Position.x);MinY.Check(Position.y);
        MaxX.Check(Position.x);MaxY.Check(Position.y);
        m_UExtraVertices.Add(Position);
        m_TExtraVertices = new JPoint2D[m_UExtraVertices.Count];
        m_WExtraVertices = new JPoint2D[m_UExtraVertices.Count];
        m_WiExtraVertices = new JPoint2D[m_UExtraVertices.Count];
        m_SExtraVertices = new JPoint2D[m_UExtraVertices.Count];
        for(int i = 0;i < m_UExtraVertices.Count; i++)
        {
            JPoint2D P =(JPoint2D)m_UExtraVertices[i];
            m_TExtraVertices[i] = P;
            m_WExtraVertices[i] = P;
            m_WiExtraVertices[i] = P;
            m_SExtraVertices[i] = P;
        }
        return m_UExtraVertices.Count-1;
    }
    //========================================================================
    public bool ShowLabels = true;
    /// <summary>
    /// Holds boxed ObjText values in insertion order; the index taken by ChangeText is this order,
    /// starting at 0.
    /// </summary>
    private ArrayList m_Texts = new ArrayList();
    //------------------------------------------------------------------------
    public void ChangeText(int idx, string Text)
    {
        // ObjText is a struct, so the unboxed value is a copy; it must be stored back into the
        // list or the change is lost.
        ObjText OText = (ObjText)m_Texts[idx];
        OText.Text = Text;
        m_Texts[idx] = OText;
    }
    //------------------------------------------------------------------------
    public void AddText(int idxPos, string Text , JColor Color, bool Koords, bool FromExtraVertices)
    {
        // The coordinates come from the untransformed positions, not from the stage the label is
        // drawn at, and are rounded to two places. For example, (1.234, 5.678) appends "
        // 1.23/5.68", with the decimal separator of the current culture.
        string Out = "";
        if(Koords)
        {   JPoint2D P;
            if(FromExtraVertices) P = (JPoint2D)m_UExtraVertices[idxPos];
            else P = m_UVertices[idxPos];
            float x = P.x;
            float y = P.y;
            x = (float)Math.Round(x,2);
            y = (float)Math.Round(y,2);
            Out = " " + x + "/" + y;
        }
        // Extra-vertex indices are stored as -index-1, so extra vertex 0 becomes -1 and extra
        // vertex 2 becomes -3. Render decodes them with -(idxPos+1), which lets one list address
        // both vertex sets.
        if(FromExtraVertices) idxPos = -idxPos-1; 
        m_Texts.Add(new ObjText(idxPos,Text+Out,Color));
    }
        //------------------------------------------------------------------------
    public void LabelAllPoints(JColor Color)
    {for (int i=0;i<m_UVertices.Length;i++)
       AddText(i,""+"",Color,true,false);}
    //========================================================================
    public ArrayList m_SubObjects = new ArrayList();
    /// <summary>
    /// Sets the child's parent link and returns the new count, which is the child's index plus one
    /// rather than its index.
    /// </summary>
    public int addSubObject(GeoObject2D SubObject)
    {
        m_SubObjects.Add(SubObject);
        SubObject.m_Parent = this;
        return m_SubObjects.Count;
    }
    public GeoObject2D getSubObject(int index)
    {
        return (GeoObject2D) m_SubObjects[index];
    }
    /// <summary>
    /// Replaces the entry without setting the new element's m_Parent.
    /// </summary>
    public void setSubObject(int index, GeoObject2D Obj)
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
    /// <summary>
    /// Returns the new phase count; the ref parameter is only read.
    /// </summary>
    private int addPhase(ref GeoObject2D ObjPhase)
    {
        m_Phases.Add(ObjPhase);
        return m_Phases.Count;
    }
    //========================================================================
    public JImage m_Texture = null;
    /// <summary>
    /// Assigning through this property loads a non-null image with the texture manager before
    /// storing it; writing m_Texture directly skips that load. Null turns texturing off in Render.
    /// </summary>
    public JImage Texture
    {get{return m_Texture;}
     set{if(value != null) JTextureManager.LoadTexture(value);
         m_Texture = value;}
    }
    //========================================================================
    private IndexBuffer[] m_IndexBuffers;
    /// <summary>
    /// Holds the positions that Render draws: WorldTransform writes m_WVertices into it, and
    /// AdjustToScreen writes m_WiVertices.
    /// </summary>
    private VertexBuffer m_VertexBuffer;
    private PrimitiveTypes[] m_PrimitiveTypes;
    /// <summary>
    /// Set by ObjectTransform and by WorldTransform respectively and only reported by ToString;
    /// nothing here clears them.
    /// </summary>
    public bool TransformedObject = false;
    public bool TransformedWorld = false;
    /// <summary>
    /// Assigned by addSubObject.
    /// </summary>
    public GeoObject2D m_Parent;
    //------------------------------------------------------------------------
    public GeoObject2D(string Name)
    {
        // Builds a single NONE primitive, an empty vertex buffer and no index buffer, so the
        // element draws nothing of its own while its children are transformed, fitted and drawn.
        // Position and Rotation are set through the properties so that both matrices are built.
        this.Name = Name;
        m_PrimitiveTypes = new PrimitiveTypes[1];
        m_PrimitiveTypes[0] = PrimitiveTypes.NONE;
        m_VertexBuffer = new VertexBuffer(new JVertex2D[0]);
        m_IndexBuffers = new IndexBuffer[0];
        Position = new JPoint2D(0.0f, 0.0f);
        Rotation = 0.0f;		
    }
    //------------------------------------------------------------------------
    public GeoObject2D(string Name, 
                       JPoint2D Position,float Rotation,
                       JVertex2D[] Vertices, IndexBuffer Indices, PrimitiveTypes PrimitiveType)
    {
        this.Name = Name;
        // Setting Position and Rotation through the properties builds the matrices that the
        // transforms multiply.
        this.Position = Position;
        this.Rotation = Rotation;
        m_PrimitiveTypes = new PrimitiveTypes[1];
        m_PrimitiveTypes[0] = PrimitiveType;
        m_VertexBuffer = new VertexBuffer(Vertices);
        // All five stage arrays start as copies of the input positions, so drawing and labels work
        // before any transform runs, and each position extends the bounds.
        m_UVertices = new JPoint2D[Vertices.Length];
        m_TVertices = new JPoint2D[Vertices.Length];
        m_WVertices = new JPoint2D[Vertices.Length];
        m_WiVertices = new JPoint2D[Vertices.Length];
        m_SVertices = new JPoint2D[Vertices.Length];
        for(int i = 0;i < Vertices.Length; i++)
        {
            JPoint2D P =Vertices[i].Position;
            m_UVertices[i] = P;
            m_TVertices[i] = P;
            m_WVertices[i] = P;
            m_WiVertices[i] = P;
            m_SVertices[i] = P;
            MinX.Check(P.x);MinY.Check(P.y);
            MaxX.Check(P.x);MaxY.Check(P.y);
        }		 
        // Wraps the single index buffer so that Render's loop treats it like the multi-buffer
        // case.
        m_IndexBuffers = new IndexBuffer[1];
        m_IndexBuffers[0] = Indices;		 
    }
    //------------------------------------------------------------------------
    public GeoObject2D(string Name, 
                       JPoint2D Position,float Rotation,
                       JVertex2D[] Vertices, IndexBuffer[] Indices, PrimitiveTypes[] PrimitiveTypes)
    {
        this.Name = Name;
        this.Position = Position;
        this.Rotation = Rotation;
        // The caller's arrays are stored, not copied, so later changes to them show up in Render.
        // PrimitiveTypes needs at least as many entries as Indices, because Render reads
        // m_PrimitiveTypes[i] for every index buffer.
        m_PrimitiveTypes    = PrimitiveTypes;
        m_VertexBuffer = new VertexBuffer(Vertices);
        m_UVertices = new JPoint2D[Vertices.Length];
        m_TVertices = new JPoint2D[Vertices.Length];
        m_WVertices = new JPoint2D[Vertices.Length];
        m_WiVertices = new JPoint2D[Vertices.Length];
        m_SVertices = new JPoint2D[Vertices.Length];
        for(int i = 0;i < Vertices.Length; i++)
        {
            JPoint2D P =Vertices[i].Position;
            m_UVertices[i] = P;
            m_TVertices[i] = P;
            m_WVertices[i] = P;
            m_WiVertices[i] = P;
            m_SVertices[i] = P;
            MinX.Check(P.x);MinY.Check(P.y);
            MaxX.Check(P.x);MaxY.Check(P.y);
        }
        m_IndexBuffers = Indices;		 
    }
    //------------------------------------------------------------------------
    public GeoObject2D(string Name, 
                       JPoint2D Position,float Rotation,
                       JPoint2D[] VertexPositions, JColor Color, PrimitiveTypes PrimitiveType)
    {
        // Only POINTS and LINE_STRIP are accepted, because the index buffer built below simply
        // lists the vertices in order.
        if(PrimitiveType != PrimitiveTypes.POINTS &&
           PrimitiveType != PrimitiveTypes.LINE_STRIP)
           throw new Exception("only Points & LineSTRIP allowed as"+
                               " PrimitiveType in thist Konstruktor of GeoObject2D!");
        this.Name = Name;
        this.Position = Position;
        this.Rotation = Rotation;
        m_PrimitiveTypes = new PrimitiveTypes[1];
        m_PrimitiveTypes[0] = PrimitiveType;
        int nVertices = VertexPositions.Length;
        JVertex2D[] Vertices = new JVertex2D[nVertices];
        // Every vertex gets the same colour.
        int k = 0;
        foreach (JPoint2D P in VertexPositions)
            Vertices[k++] = new JVertex2D(P,Color);
        m_VertexBuffer = new VertexBuffer(Vertices);
        m_UVertices = new JPoint2D[Vertices.Length];
        m_TVertices = new JPoint2D[Vertices.Length];
        m_WVertices = new JPoint2D[Vertices.Length];
        m_WiVertices = new JPoint2D[Vertices.Length];
        m_SVertices = new JPoint2D[Vertices.Length];
        for(int i = 0;i < Vertices.Length; i++)
        {
            JPoint2D P =Vertices[i].Position;
            m_UVertices[i] = P;
            m_TVertices[i] = P;
            m_WVertices[i] = P;
            m_WiVertices[i] = P;
            m_SVertices[i] = P;
            MinX.Check(P.x);MinY.Check(P.y);
            MaxX.Check(P.x);MaxY.Check(P.y);
        }
        // The indices are sequential, 0 to n-1: three positions give the buffer {0,1,2}, drawn as
        // points or as one open strip in input order.
        int[] Indices = new int[nVertices];
        for (int i = 0;i < nVertices; i++) Indices[i] = i;
        m_IndexBuffers = new IndexBuffer[1];
        m_IndexBuffers[0] = new IndexBuffer(Indices);		 
    }
    //------------------------------------------------------------------------
    int IComparable.CompareTo(object obj)
    {
        // A non-GeoObject2D argument throws InvalidCastException; equal ZValues compare as 0.
        GeoObject2D Obj =(GeoObject2D)obj;
        if (this.ZValue < Obj.ZValue) return -1;
        if (this.ZValue > Obj.ZValue) return  1;
        return 0;
    }
    //========================================================================
    public void ObjectTransform()
    {
        // The root passes true, so its own vertices are left alone and only its children, and the
        // children of its phases, are moved.
        ObjectTransform1(true);
        TransformedObject = true;        
    }
    /// <summary>
    /// KeepOwnVertices marks the element whose own geometry stays put. Children recurse first, so a grandchild's
    /// m_TVertices receive its own matrix before the parent's ObjectTransform2 applies the parent's
    /// matrix on top.
    /// </summary>
    private void ObjectTransform1(bool KeepOwnVertices)
    {
        //-----------  Bearbeitung der Kindobjekte  ------------------
        foreach(Object Obj in m_SubObjects)
        {GeoObject2D GObj = (GeoObject2D)Obj;
         GObj.ObjectTransform1(false);}
        //----------------  Eigene Bearbeitung ------------------------
        if(!KeepOwnVertices)
        {
            // The product of this element's rotation and translation matrices, applied to this
            // element and passed on to its whole subtree.
            JMatrix33 M = m_mRotation*m_mTranslation;
            for (int i = 0;i < m_UVertices.Length ;i++)
            {
                // Restarts from the untransformed positions, so repeated calls do not compound
                // earlier transforms.
                m_TVertices[i] = m_UVertices[i];
                MinX.Check(m_UVertices[i].x);MinY.Check(m_UVertices[i].y);
                MaxX.Check(m_UVertices[i].x);MaxY.Check(m_UVertices[i].y);
            }
            //----------------------------------------------------
            for (int i = 0;i < m_UExtraVertices.Count ;i++)
                m_TExtraVertices[i] = (JPoint2D)m_UExtraVertices[i];
            //-------------- Transformationen mitteilen --------------
            ObjectTransform2(M);
        }
        //----------- Bearbeitung der Phasen Objekt(e) of this  ------------------
        foreach(Object Obj in m_Phases)
        {GeoObject2D GObj = (GeoObject2D)Obj;
         // Phase elements are handled like roots: their own vertices stay, and their children are
         // moved.
         GObj.ObjectTransform1(true);}
    }    
    //========================================================================
    private void ObjectTransform2(JMatrix33 M)
    {
        // Applies M in place on top of whatever m_TVertices already hold, then passes M to every
        // descendant, so an element's matrix reaches all vertices below it.
        for(int i = 0; i < m_TVertices.Length ;i++)
        {   
            m_TVertices[i] = JPoint2D.TransformPoint2D(m_TVertices[i],M);
            MinX.Check(m_TVertices[i].x);MinY.Check(m_TVertices[i].y);
            MaxX.Check(m_TVertices[i].x);MaxY.Check(m_TVertices[i].y);
        }
        //----------------------------------------------------
        for (int i = 0;i < m_TExtraVertices.Length ;i++)
            m_TExtraVertices[i] = 
                JPoint2D.TransformPoint2D(m_TExtraVertices[i],M);
        //----------------------------------------------------
        foreach(GeoObject2D SubObj in this.m_SubObjects)
                SubObj.ObjectTransform2(M);
    }
    //========================================================================
    public void WorldTransform()
    {
        // Only the root's matrix is used here; children are placed relative to it by
        // ObjectTransform.
        JMatrix33 M = m_mRotation*m_mTranslation;
        WorldTransform1(M);
        //-----------  Bearbeitung der Subobjekte  ------------------
        foreach(Object Obj in m_SubObjects)
        {
            GeoObject2D GObj = (GeoObject2D)Obj;
            // Each pass derives m_WVertices from m_TVertices, so these direct calls and
            // WorldTransform1's own recursion give the same positions.
            GObj.WorldTransform1(M);
        }
        //-----------  Bearbeitung der Phasen Objekt(e) of this  ------------------
        foreach(Object Obj in m_Phases)
        {
            GeoObject2D GObj = (GeoObject2D)Obj;
            // Phase elements receive the root's matrix as well.
            GObj.WorldTransform1(M);
        }
        TransformedWorld = true;
    }
    private void WorldTransform1(JMatrix33 M)
    {
        // With no primitive types, returns before touching vertices, the buffer or children; the
        // constructors always create at least one entry unless an empty array is passed.
        if(m_PrimitiveTypes.Length == 0) return;
        // The bounds start anew from the world positions, so earlier stages and places drop out.
        MinX = new MinCheck(); MinY = new MinCheck(); MaxX = new MaxCheck(); MaxY = new MaxCheck();
        //----------------  Eigene Bearbeitung ------------------------
        for(int i = 0; i < m_TVertices.Length ;i++)
        {
            // Reads m_TVertices, so ObjectTransform must run first for children to be placed.
            m_WVertices[i] = JPoint2D.TransformPoint2D(m_TVertices[i],M);
            MinX.Check(m_WVertices[i].x);MinY.Check(m_WVertices[i].y);
            MaxX.Check(m_WVertices[i].x);MaxY.Check(m_WVertices[i].y);
        }
        //----------------------------------------------------
        for (int i = 0;i < m_TExtraVertices.Length ;i++)
        {
            m_WExtraVertices[i] = 
                JPoint2D.TransformPoint2D(m_TExtraVertices[i],M);
            MinX.Check(m_WExtraVertices[i].x);MinY.Check(m_WExtraVertices[i].y);
            MaxX.Check(m_WExtraVertices[i].x);MaxY.Check(m_WExtraVertices[i].y);
        }
        //--------- Nun muss der Vertex-Buffer neu angelegt werden: ------------
        m_VertexBuffer.UpdateVertexPositions(m_WVertices);
        //-----------  Bearbeitung der Kindobjekte  ------------------
        foreach(GeoObject2D SubObj in this.m_SubObjects)
                SubObj.WorldTransform1(M);
    }
    //========================================================================
    public void AdjustToScreen(int WindowSizeX, int WindowSizeY, 
                               int BorderX    , int BorderY, 
                               bool keepProportion)
    {
        // Reading this.Min and this.Max here first feeds every descendant's bounds into the
        // trackers, so the fit covers the whole tree.
        AdjustToScreen(WindowSizeX, WindowSizeY, BorderX, BorderY,
                       keepProportion, this.Min, this.Max);
    }
    //========================================================================
    public void AdjustToScreen(int WindowSizeX, int WindowSizeY, 
                               int BorderX    , int BorderY, 
                               bool keepProportion,
                               JPoint2D Min,JPoint2D Max)
    {
        // An element with no primitive types skips itself and all its children.
        if(m_PrimitiveTypes.Length == 0) return;
        // The drawable area is the window minus a border on each side: an 800×600 window with
        // borders of 50 gives 700×500.
        int SizeX = WindowSizeX - 2 * BorderX;
        int SizeY = WindowSizeY - 2 * BorderY;
        //----------------  Eigene Bearbeitung ------------------------
        int i = 0;
        foreach(JPoint2D P in m_WVertices)
        {
            // With Min (0,0), Max (10,5) and keepProportion, both scales become 70. The point
            // (10,5) maps to (700,350), the border shift gives (750,400) in m_WiVertices, and
            // ScreenCoords flips that to (750,200) in m_SVertices.
            m_WiVertices[i] = WindowCoords(P,SizeX,SizeY,keepProportion,
                                                    Min,Max);
            m_WiVertices[i].x += BorderX;
            m_WiVertices[i].y += BorderY;
            m_SVertices[i] = ScreenCoords(m_WiVertices[i], SizeX,SizeY, 
                                                             BorderX,BorderY);
            i++;
        }
        //--------- Nun muss der Vertex-Buffer neu angelegt werden: ------------
        m_VertexBuffer.UpdateVertexPositions(m_WiVertices);
        //----------------------------------------------------  
        int j = 0;
        // Extra vertices go through the same mapping but are not drawn; they only position labels.
        foreach(JPoint2D P in m_WExtraVertices)
        {   
            m_WiExtraVertices[j] = WindowCoords(P,SizeX,SizeY,keepProportion,
                                                                  Min,Max);
            m_WiExtraVertices[j].x += BorderX;
            m_WiExtraVertices[j].y += BorderY;
            m_SExtraVertices[j] = ScreenCoords(m_WiExtraVertices[j],SizeX,SizeY,
                                                                   BorderX,BorderY);
            j++;
        }
        //-----------  Bearbeitung der Kindobjekte  ------------------
        foreach(GeoObject2D SubObj in this.m_SubObjects)
            SubObj.AdjustToScreen(WindowSizeX, WindowSizeY, BorderX, BorderY,
                              keepProportion, Min,Max);
    }
    //------------------------------------------------------------------------
    public static JPoint2D ObjectCoordsToScreenCoords( JPoint2D ObjectCoords, 
                               int WindowSizeX, int WindowSizeY, 
                               int BorderX    , int BorderY, 
                               bool keepProportion, JPoint2D Min,JPoint2D Max)
    {
        // Runs one point through the same steps as AdjustToScreen and yields the value it would
        // store in m_SVertices; pass the same Min and Max to match drawn geometry.
        int SizeX = WindowSizeX - 2 * BorderX;
        int SizeY = WindowSizeY - 2 * BorderY;
        JPoint2D P;
        P = WindowCoords(ObjectCoords,SizeX,SizeY,keepProportion,Min,Max);
        P.x += BorderX;
        P.y += BorderY;
        return   ScreenCoords(P,SizeX,SizeY,BorderX,BorderY);
    }
    //------------------------------------------------------------------------
    public static JPoint2D ScreenCoords(JPoint2D P, int WindowSizeX,int WindowSizeY,
                                        int BorderX,int BorderY)
    {
        // Flips y within the bordered area; WindowSizeY is the inner height here, because both
        // callers pass the size minus borders, and WindowSizeX is not used. A y of BorderY+SizeY
        // maps to BorderY, and BorderY maps to BorderY+SizeY.
        JPoint2D Q = new JPoint2D(P.x, WindowSizeY-(P.y-BorderY));
        Q.y += BorderY;
        return Q;
    }
    //------------------------------------------------------------------------
    public static JPoint2D WindowCoords(JPoint2D P, int WindowSizeX,int WindowSizeY,
                                        bool keepProportion, 
                                        JPoint2D Min, JPoint2D Max)
    {
        // Scales P from the box Min..Max into 0..WindowSizeX and 0..WindowSizeY, measured from
        // Min. With keepProportion the smaller scale serves both axes, so the box fits without
        // distortion and leaves slack on the other axis.
        JPoint2D T = new JPoint2D(0.0f,0.0f);
        float dX  = Max.x-Min.x;
        float dY  = Max.y-Min.y;
        float ScaleX;
        // A zero extent gets float.MaxValue instead of a division, so keepProportion takes the
        // other axis's scale.
        if (JMath.FloatEqual(dX,0.0f)) ScaleX = float.MaxValue;
        else ScaleX = WindowSizeX/dX;
        float ScaleY;
        if (JMath.FloatEqual(dY,0.0f)) ScaleY = float.MaxValue;
        else ScaleY = WindowSizeY/dY;
        if(keepProportion)
        {
            if(ScaleX < ScaleY) ScaleY = ScaleX;
            else               ScaleX = ScaleY;
        }
        else
        {
            // Without keepProportion each axis needs its own scale, so a zero extent on either
            // axis throws.
            if(JMath.FloatEqual(dX, 0.0f) || JMath.FloatEqual(dY,0.0f))
                throw new Exception("Division durch Null in ScrenCoords");
        }
        // For example, Min (0,0), Max (10,5) and a 700×500 size without keepProportion give scales
        // of 70 and 100, so (4,2) maps to (280,200).
        T.x = 1*ScaleX*(P.x-Min.x);
        T.y = 1*ScaleY*(P.y-Min.y);
        return T;
    }
    //------------------------------------------------------------------------
    public static JPoint2D ScreenCoordToObjectCoords(JPoint2D ScreenCoords, 
                               int WindowSizeX, int WindowSizeY, 
                               int BorderX    , int BorderY, 
                               bool keepProportion, JPoint2D Min,JPoint2D Max)
    {
        // Reverses ObjectCoordsToScreenCoords step by step: strip the bottom border, flip y within
        // the inner height, strip the left border, then divide by the scale and add Min. Screen
        // (750,200) in an 800×600 window with borders of 50 becomes (700,350) and then object
        // (10,5).
        JPoint2D P = ScreenCoords;
        WindowSizeX -= 2 * BorderX;
        WindowSizeY -= 2 * BorderY;
        P.y -= BorderY;
        P.y = WindowSizeY - P.y;        
        P.x -= BorderX;
        JPoint2D T = new JPoint2D(0.0f,0.0f);
        float dX  = Max.x-Min.x;
        float dY  = Max.y-Min.y;
        // The scales and the keepProportion choice are computed as in WindowCoords, so a point
        // survives the round trip.
        float ScaleX = WindowSizeX/dX;
        float ScaleY = WindowSizeY/dY;
        if(keepProportion)
        {
            if(ScaleX < ScaleY) ScaleY = ScaleX;
            else               ScaleX = ScaleY;
        }  
        T.x = P.x/ScaleX + Min.x;
        T.y = P.y/ScaleY + Min.y;
        return T;
    }
    //--------------------------------------------------------------------
    public void Render()
    {
        //-----------------  Zeichnungen des Objektes -------------------
        if(m_PrimitiveTypes.Length == 0) return;
        // Texture state is set per element, so a child without a texture turns texturing off for
        // itself rather than inheriting its parent's.
        if(m_Texture == null) Gl.glDisable(Gl.GL_TEXTURE_2D);
        else{
                Gl.glEnable(Gl.GL_TEXTURE_2D);
                JTextureManager.setTexture(m_Texture);
            }
        // Points OpenGL at the tightly packed x,y floats last written by the constructor,
        // WorldTransform or AdjustToScreen; every index buffer of this element draws from them.
        Gl.glVertexPointer(2, Gl.GL_FLOAT, 0, m_VertexBuffer.m_Positions);
        Gl.glColorPointer(4, Gl.GL_FLOAT, 0, m_VertexBuffer.m_Colors);
        Gl.glTexCoordPointer(2, Gl.GL_FLOAT, 0, m_VertexBuffer.m_TexturCoords);
        for(int i = 0;i <m_IndexBuffers.Length ;i++)
        {
            // Each index buffer is drawn with its paired primitive type, using its full index
            // count as unsigned ints.
            switch(m_PrimitiveTypes[i])
            {
                case PrimitiveTypes.POINTS:         
                        // The point size remains OpenGL state after this call and affects later
                        // point drawing.
                        Gl.glPointSize(m_PointSize);
                        Gl.glDrawElements(Gl.GL_POINTS,
                            m_IndexBuffers[i].m_Indices.Length,
                            Gl.GL_UNSIGNED_INT,
                            m_IndexBuffers[i].m_Indices );break;
                case PrimitiveTypes.LINES:            
                        Gl.glDrawElements(Gl.GL_LINES, 
                            m_IndexBuffers[i].m_Indices.Length,
                            Gl.GL_UNSIGNED_INT,
                            m_IndexBuffers[i].m_Indices );break;
                case PrimitiveTypes.LINE_STRIP:       
                        Gl.glDrawElements(Gl.GL_LINE_STRIP, 
                            m_IndexBuffers[i].m_Indices.Length,
                            Gl.GL_UNSIGNED_INT,
                            m_IndexBuffers[i].m_Indices );break;
                case PrimitiveTypes.LINE_LOOP:        
                        Gl.glDrawElements(Gl.GL_LINE_LOOP, 
                            m_IndexBuffers[i].m_Indices.Length,
                            Gl.GL_UNSIGNED_INT,
                            m_IndexBuffers[i].m_Indices );break;
                case PrimitiveTypes.TRIANGLES:        
                        Gl.glDrawElements(Gl.GL_TRIANGLES, 
                            m_IndexBuffers[i].m_Indices.Length,
                            Gl.GL_UNSIGNED_INT,
                            m_IndexBuffers[i].m_Indices );break;
                case PrimitiveTypes.TRIANGLE_STRIP:   
                        Gl.glDrawElements(Gl.GL_TRIANGLE_STRIP, 
                            m_IndexBuffers[i].m_Indices.Length,
                            Gl.GL_UNSIGNED_INT,
                            m_IndexBuffers[i].m_Indices );break;
                case PrimitiveTypes.TRIANGLE_FAN:     
                        Gl.glDrawElements(Gl.GL_TRIANGLE_FAN, 
                            m_IndexBuffers[i].m_Indices.Length,
                            Gl.GL_UNSIGNED_INT,
                            m_IndexBuffers[i].m_Indices );break;
                case PrimitiveTypes.QUADS:            
                        Gl.glDrawElements(Gl.GL_QUADS, 
                            m_IndexBuffers[i].m_Indices.Length,
                            Gl.GL_UNSIGNED_INT,
                            m_IndexBuffers[i].m_Indices );break;
                case PrimitiveTypes.QUAD_STRIP:       
                        Gl.glDrawElements(Gl.GL_QUAD_STRIP, 
                            m_IndexBuffers[i].m_Indices.Length,
                            Gl.GL_UNSIGNED_INT,
                            m_IndexBuffers[i].m_Indices );break;
                // Maps to GL_POLYGON, which fills correctly only for convex outlines.
                case PrimitiveTypes.POLYGON_CONVEX:   
                        Gl.glDrawElements(Gl.GL_POLYGON, 
                            m_IndexBuffers[i].m_Indices.Length,
                            Gl.GL_UNSIGNED_INT,
                            m_IndexBuffers[i].m_Indices );break;
                // Draws nothing; this is the case for elements made with the name-only
                // constructor.
                case PrimitiveTypes.NONE: break;
            }
        }
        //----------------------------------------------------
        foreach(GeoObject2D SubObj in this.m_SubObjects) SubObj.Render();
        //----------------------------------------------------
        if(ShowLabels)
        {
            // Labels are drawn after the children at the m_WiVertices positions, so they line up
            // with the geometry only after AdjustToScreen. FontSize is not consulted: every label
            // uses the 10-point Helvetica bitmap font, and negative idxPos values are decoded back
            // to extra-vertex indices.
            foreach(ObjText Text in m_Texts)
            {   if(Text.idxPos >= 0)
                JText.Render(Text.Text,m_WiVertices[Text.idxPos],Text.Color,
                                       JTEXT_FONTS.GLUT_BITMAP_HELVETICA_10);
                else
                JText.Render(Text.Text,
                                     m_WiExtraVertices[-(Text.idxPos+1)],Text.Color,
                                            JTEXT_FONTS.GLUT_BITMAP_HELVETICA_10);
            }                        
        }
    }
    //========================================================================
    //========================================================================
    public override string ToString()
    {   string Out = "";
        // Builds a five-line summary ending in a newline; it counts only the main vertices and the
        // direct children.
        Out += "Name        : "+ m_Name +"\n";
        Out += "nVertices   : "+ m_UVertices.Length +"\n";
        Out += "nSubObjects : "+ m_SubObjects.Count +"\n";
        Out += "Obj.Transf. : "+ TransformedObject +"\n";
        Out += "Wrl.Transf. : "+ TransformedWorld +"\n";
        return Out;
    }
    //========================================================================
    public void OutIndices()
    {   for (int k = 0;k < m_IndexBuffers.Length;k++)
        { IndexBuffer IB = m_IndexBuffers[k];
        }
    }
    public void OutUVertices()
    {
    }
    public void OutTVertices()
    {
    }
    public void OutWVertices()
    {
    }
    public void OutWiVertices()
    {
    }
    public void OutSVertices()
    {
    }
    //========================================================================
}//class GeoObject2D
}// namespace
