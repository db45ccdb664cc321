/*
 * Holds one drawable 2D shape with its vertices, extra vertices, labels, child shapes and phases,
 * and carries each point through five stages: untransformed local, object-transformed, world,
 * window and screen. ObjectTransform applies each child's own rotation and translation and then
 * its ancestors' matrices, WorldTransform applies the root's matrix to the whole tree, and
 * AdjustToScreen fits the world points into a bordered window. The usual order is ObjectTransform,
 * then WorldTransform, then AdjustToScreen, then Render. Render draws from the vertex buffer,
 * which the last of those steps has refreshed. Min/Max trackers are fed at every stage, and the
 * screen mapping reads them.
 */
using System;
using System.Collections;
using Tao.OpenGl;

namespace Teltatro
{
	/// <summary>
	/// Zusammenfassung für GeoObject2D.
	/// </summary>
	public class JdGeoObject2D:System.IComparable
	{	/// <summary>
		/// Name des Objektes
		/// </summary>
		private string m_Name="";
		public string Name {get { return m_Name;} set { m_Name=value;}}

		/// <summary>
		/// Cached matrices; the Position and Rotation setters rebuild them, so every constructor
		/// assigns both through the properties before any transform reads them.
		/// </summary>
		private JdMatrix33 m_mTranslation;
		private JdMatrix33 m_mRotation;

		/// <summary>
		/// Position des Objektes in Weltkoordinaten
		/// </summary>
		private JdPoint2D m_Position=new JdPoint2D(0,0);
		public JdPoint2D Position {get { return m_Position; } 
								   set { m_Position=value;
										 // Rebuilds the translation matrix whenever the position
										 // changes.
										 m_mTranslation=JdMatrix33.Translation2D(m_Position);}}

		/// <summary>
		/// Rotation des Objektes
		/// </summary>
		private double m_Rotation=0;
		public double Rotation {get { return m_Rotation; } 
								set { m_Rotation=value;
									  // Rebuilds the rotation matrix from the angle through
									  // Rotation2DDEG.
									  m_mRotation=JdMatrix33.Rotation2DDEG(m_Rotation);}}

		/// <summary>
		/// Z-Wert für Sortierung in Phasen
		/// </summary>
		public double ZValue=1;

		/// <summary>
		/// Größe der Punktprimitiven bei der Darstellung
		/// = Pixel
		/// </summary>
		private int m_PointSize=5;
		public int PointSize {get { return m_PointSize; } set { m_PointSize=value;}}

		private int LinePatternEnum;
		private int Polygonpattern;
 
		/// <summary>
		/// Bounding trackers shared by all stages; constructors, AddExtraVertex, both transforms
		/// and the Min/Max getters feed them. WorldTransform resets them to the world positions
		/// (extra vertices included); until then the bounds cover every value checked so far.
		/// </summary>
		private MaxCheck MaxX=new MaxCheck();
		private MaxCheck MaxY=new MaxCheck();
		private MinCheck MinX=new MinCheck();
		private MinCheck MinY=new MinCheck();

		public JdPoint2D Min 
		{
			get
			{
				// Adds each child's bounds (recursively its whole subtree) into this object's own
				// trackers before reading them.
				foreach(JdGeoObject2D Obj in this.m_SubObjects)
				{
					MinX.Check((IComparable)Obj.Min.x);
					MinY.Check((IComparable)Obj.Min.y);
				}
				return new JdPoint2D((double)MinX.GetMinVal(),(double)MinY.GetMinVal());  
			}
		}
		public JdPoint2D Max
		{
			get
			{
				// Same accumulation as Min, using the children's maxima.
				foreach(JdGeoObject2D Obj in this.m_SubObjects)
				{
					MaxX.Check((IComparable)Obj.Max.x);
					MaxY.Check((IComparable)Obj.Max.y);
				}
				return new JdPoint2D((double)MaxX.GetMaxVal(),(double)MaxY.GetMaxVal());  
			}
		}

		/// <summary>
		/// unverwandelte Vertexpositionen
		/// zusätzlich alle weiteren (um zusätzliche Knoten, etc. zu zeichnen)
		/// </summary>
		private JdPoint2D[] m_UVertices=new JdPoint2D[0];
		/// <summary>
		/// Stage arrays parallel to m_UVertices: T after the object transform, W in world
		/// coordinates, Wi in window coordinates with borders, S in screen coordinates with y
		/// flipped; all share one length and one index.
		/// </summary>
		private JdPoint2D[] m_TVertices=new JdPoint2D[0];
		private JdPoint2D[] m_WVertices=new JdPoint2D[0];
		private JdPoint2D[] m_WiVertices=new JdPoint2D[0];
		private JdPoint2D[] m_SVertices=new JdPoint2D[0];
		
		public JdPoint2D getUVertexPosition(int idx) { return m_UVertices[idx]; }
		public JdPoint2D getTVertexPosition(int idx) { return m_TVertices[idx]; }
		public JdPoint2D getWVertexPosition(int idx) { return m_WVertices[idx]; }
		public JdPoint2D getWiVertexPosition(int idx) { return m_WiVertices[idx]; }
		public JdPoint2D getSVertexPosition(int idx) { return m_SVertices[idx]; }

		/// <summary>
		/// Extra vertices are kept as a growable list; their stage arrays are rebuilt to the list's
		/// length on every add.
		/// </summary>
		private ArrayList m_UExtraVertices=new ArrayList();
		private JdPoint2D[] m_TExtraVertices=new JdPoint2D[0];
		private JdPoint2D[] m_WExtraVertices=new JdPoint2D[0];
		private JdPoint2D[] m_WiExtraVertices=new JdPoint2D[0];
		private JdPoint2D[] m_SExtraVertices=new JdPoint2D[0];

		public JdPoint2D getUExtraVertexPosition(int idx) { return (JdPoint2D)m_UExtraVertices[idx]; }
		public JdPoint2D getTExtraVertexPosition(int idx) { return m_TExtraVertices[idx]; }
		public JdPoint2D getWExtraVertexPosition(int idx) { return m_WExtraVertices[idx]; }
		public JdPoint2D getWiExtraVertexPosition(int idx) { return m_WiExtraVertices[idx]; }
		public JdPoint2D getSExtraVertexPosition(int idx) { return m_SExtraVertices[idx]; }
		
		//
		// fügt ExtraVertex-Position hinzu
		// fügt Position in die Liste und in alle anderen normalen Knotenlisten ein
		// 
		public int AddExtraVertex(JdPoint2D Position)
		{
			// The new point widens the bounds at once, before any transform.
			MinX.Check((IComparable)Position.x);MinY.Check((IComparable)Position.y);
			MaxX.Check((IComparable)Position.x);MaxY.Check((IComparable)Position.y);		

			m_UExtraVertices.Add(Position);
			// All four stage arrays are reallocated and refilled with untransformed points, so
			// earlier transformed or window positions of extra vertices are lost until the next
			// transform and AdjustToScreen.
			m_TExtraVertices=new JdPoint2D[m_UExtraVertices.Count];
			m_WExtraVertices=new JdPoint2D[m_UExtraVertices.Count];
			m_WiExtraVertices=new JdPoint2D[m_UExtraVertices.Count];
			m_SExtraVertices=new JdPoint2D[m_UExtraVertices.Count];
			for(int i=0;i<m_UExtraVertices.Count;i++)
			{
				JdPoint2D TempPoint=(JdPoint2D)m_UExtraVertices[i];
				m_TExtraVertices[i]=TempPoint;
				m_WExtraVertices[i]=TempPoint;
				m_WiExtraVertices[i]=TempPoint;
				m_SExtraVertices[i]=TempPoint;
			}
			// Returns the index of the new extra vertex, e.g. 0 for the first; pass it to AddText
			// with FromExtraVertices set.
			return m_UExtraVertices.Count-1;
		}

		//
		// die anzuzeigenden Texte (erst die Positionen dann die Texte)
		//
		public bool ShowLabels=true;
		private ArrayList m_Texts=new ArrayList();
		public void ChangeText(int idx,string Text)
		{
			// Reads the entry, changes it and writes it back, which keeps the change whether
			// ObjText is a value or a reference type.
			ObjText Temp=(ObjText)m_Texts[idx];
			Temp.Text=Text;
			m_Texts[idx]=Temp;
		}
		public void AddText(int idxPos,string Text,JColor Color,bool Koords,bool FromExtraVertices)
		{
			// With Koords set, the label gets the untransformed coordinates rounded to two places,
			// e.g. (1.234, 5.678) appends " 1.23/5.68".
			string Out="";
			if(Koords)
			{
				JdPoint2D P;
				if(FromExtraVertices) P=(JdPoint2D)m_UExtraVertices[idxPos];
				else P=m_UVertices[idxPos];
				double x=P.x;double y=P.y;
				x=Math.Round(x,2);y=Math.Round(y,2);
				Out=" "+x+"/"+y;
			}	
			// Extra-vertex labels are stored as negative indices, idx becomes -idx-1: 0 → -1, 2 →
			// -3; Render undoes this with -(idxPos+1).
			if(FromExtraVertices)idxPos=-idxPos-1;
			m_Texts.Add(new ObjText(idxPos,Text+Out,Color));
		}

		/// <summary>
		/// Adds one label per ordinary vertex, holding only its coordinates.
		/// </summary>
		public void LabelAllPoints(JColor Color)
		{
			for(int i=0;i<m_UVertices.Length;i++)
			{
				AddText(i,"",Color,true,false);
			}
		}

		//
		// Unterobjekt und andere Readonly Felder !!!
		//
		public ArrayList m_SubObjects=new ArrayList();

		/// <summary>
		/// Sets the child's parent link and returns the new count, which is the child's index plus
		/// one.
		/// </summary>
		public int addSubObject(JdGeoObject2D SubObject)
		{
			m_SubObjects.Add(SubObject);
			SubObject.m_Parent=this;
			return m_SubObjects.Count;
		}
		public JdGeoObject2D getSubObject(int index)
		{
			return ((JdGeoObject2D)m_SubObjects[index]);
		}
		public void setSubObject(int index,JdGeoObject2D Obj)
		{
			// Replaces the entry without setting m_Parent on the new object.
			m_SubObjects[index]=Obj;
		}
		public long nSubObjects
		{
			get { return m_SubObjects.Count;}
		}
		
		//
		// PHASEN
		// m_Phases: Liste der Phasen des Objektes (Subobjekt?)
		// m_Parent : Verweis auf den Parent (wiederum GeoObject(Subobjekt?)
		// m_Phase_cur : augenblicklich zu rendernde Phase des Objektes
		//
		private int addPhase(ref JdGeoObject2D ObjPhase)
		{
			// Returns the new count, the phase's index plus one.
			m_Phases.Add(ObjPhase);
			return m_Phases.Count;
		}
		public ArrayList m_Phases=new ArrayList();
		public JdGeoObject2D m_Parent=null;
		public int m_Phase_cur=0;

		/// <summary>
		/// Set to true by ObjectTransform and WorldTransform; ToString reports them.
		/// </summary>
		public bool TransformedObject=false;
		public bool TransformedWorld=false;

		//
		// Puffer und Primitive
		//
		private JdVertexBuffer m_VertexBuffer;
		private IndexBuffer[] m_IndexBuffers;
		private PrimitiveTypes[] m_PrimitiveTypes;

		//
		// TEXTUREN
		//
		public JImage m_Texture=null;
		public JImage Texture 
		{ 
			get { return m_Texture; } 
			// The image is handed to the texture manager before it is stored; a null value only
			// clears the field.
			set { if(value!=null)JTextureManager.LoadTexture(value);
					m_Texture=value; } 
		}

		public JdPoint2D[][] m_TexturCoors;
		public JColor[] m_Colors;
		
		//
		// CONSTRUCTOR ETC.
		//
		public JdGeoObject2D(string Name)
		{
			// Creates an object with no vertices, an empty vertex buffer and no index buffer, whose
			// single primitive type is NONE; only its children are drawn.
			this.Name=Name;
			m_PrimitiveTypes=new PrimitiveTypes[1];
			m_PrimitiveTypes[0]=PrimitiveTypes.NONE;
			m_VertexBuffer=new JdVertexBuffer(new JdVertex2D[0]);
			m_IndexBuffers=new IndexBuffer[0];
			Position=new JdPoint2D(0,0);
			Rotation=0;
		}
		public JdGeoObject2D(string Name,JdPoint2D Position,double Rotation,JdVertex2D[] Vertices,IndexBuffer Indices,PrimitiveTypes PrimitiveType)
		{
			this.Name=Name;this.Position=Position;this.Rotation=Rotation;
			
			// A single index buffer and primitive type are wrapped into one-element arrays,
			// because Render pairs both arrays by index.
			m_PrimitiveTypes=new PrimitiveTypes[1];m_PrimitiveTypes[0]=PrimitiveType;
			
			m_VertexBuffer=new JdVertexBuffer(Vertices);
			m_UVertices=new JdPoint2D[Vertices.Length];
			m_TVertices=new JdPoint2D[Vertices.Length];
			m_WVertices=new JdPoint2D[Vertices.Length];
			m_WiVertices=new JdPoint2D[Vertices.Length];
			m_SVertices=new JdPoint2D[Vertices.Length];
			// Every stage starts with the untransformed position, and the bounds are seeded from
			// it.
			for(int i=0;i<Vertices.Length;i++)
			{
				JdPoint2D Temp=Vertices[i].Position;
				m_UVertices[i]=Temp;m_TVertices[i]=Temp;m_WVertices[i]=Temp;
				m_WiVertices[i]=Temp;m_SVertices[i]=Temp;
				MinX.Check((IComparable)Temp.x);MinY.Check((IComparable)Temp.y);
				MaxX.Check((IComparable)Temp.x);MaxY.Check((IComparable)Temp.y);
			}
			m_IndexBuffers=new IndexBuffer[1];m_IndexBuffers[0]=Indices;
		}
		public JdGeoObject2D(string Name,JdPoint2D Position,double Rotation,JdVertex2D[] Vertices,IndexBuffer[] Indices,PrimitiveTypes[] PrimitiveTypes)
		{
			this.Name=Name;this.Position=Position;this.Rotation=Rotation;
			// The arrays are taken as given; Render reads m_PrimitiveTypes[i] for each index
			// buffer i, so they need matching lengths.
			m_PrimitiveTypes=PrimitiveTypes;
			m_VertexBuffer=new JdVertexBuffer(Vertices);
			m_UVertices=new JdPoint2D[Vertices.Length];
			m_TVertices=new JdPoint2D[Vertices.Length];	
			m_WVertices=new JdPoint2D[Vertices.Length];
			m_WiVertices=new JdPoint2D[Vertices.Length];
			m_SVertices=new JdPoint2D[Vertices.Length];
			for(int i=0;i<Vertices.Length;i++)
			{
				JdPoint2D Temp=Vertices[i].Position;
				m_UVertices[i]=Temp;m_TVertices[i]=Temp;m_WVertices[i]=Temp;
				m_WiVertices[i]=Temp;m_SVertices[i]=Temp;
				MinX.Check((IComparable)Temp.x);MinY.Check((IComparable)Temp.y);
				MaxX.Check((IComparable)Temp.x);MaxY.Check((IComparable)Temp.y);
			}
			m_IndexBuffers=Indices;
		}
		public JdGeoObject2D(string Name,JdPoint2D Position,double Rotation,JdPoint2D[] VertexPositions,JColor Color,PrimitiveTypes PrimitiveType)
		{
			// Only POINTS and LINE_STRIP are accepted, since the generated index list just follows
			// the given point order.
			if(PrimitiveType!=PrimitiveTypes.POINTS && PrimitiveType!= PrimitiveTypes.LINE_STRIP)
				throw new Exception("only Points & LineSTRIP allowed as PrimitiveType in thist Konstruktor of GeoObject2D!");
			this.Name=Name;this.Position=Position;this.Rotation=Rotation;
			m_PrimitiveTypes=new PrimitiveTypes[1];m_PrimitiveTypes[0]=PrimitiveType;
			int iSize=VertexPositions.Length;
			JdVertex2D[] TempVertices=new JdVertex2D[iSize];
			int i=0;foreach(JdPoint2D Temp in VertexPositions) { TempVertices[i]=new JdVertex2D(Temp,Color);i++;}
			m_VertexBuffer=new JdVertexBuffer(TempVertices);
			m_UVertices=new JdPoint2D[TempVertices.Length];
			m_TVertices=new JdPoint2D[TempVertices.Length];
			m_WVertices=new JdPoint2D[TempVertices.Length];		
			m_WiVertices=new JdPoint2D[TempVertices.Length];
			m_SVertices=new JdPoint2D[TempVertices.Length];
			for(i=0;i<TempVertices.Length;i++)
			{
				JdPoint2D Temp=TempVertices[i].Position;
				m_UVertices[i]=Temp;m_TVertices[i]=Temp;m_WVertices[i]=Temp;
				m_WiVertices[i]=Temp;m_SVertices[i]=Temp;
				MinX.Check((IComparable)Temp.x);MinY.Check((IComparable)Temp.y);
				MaxX.Check((IComparable)Temp.x);MaxY.Check((IComparable)Temp.y);
			}			
			// Identity index list, e.g. 3 points give {0,1,2}.
			int[] TempDummyIndices=new int[iSize];
			for(i=0;i<iSize;i++){TempDummyIndices[i]=i;}
			m_IndexBuffers=new IndexBuffer[1];m_IndexBuffers[0]=new IndexBuffer(TempDummyIndices);
		}

		//
		// OBJEKTE ZU COMPARABAL (INTERFACE)		
		// FOR SORT PHASEN
		//
		int IComparable.CompareTo(object obj) 
		{
			// Orders phases by ZValue ascending, equal values compare as 0; any argument that is
			// not a JdGeoObject2D fails the cast.
			JdGeoObject2D Obj=(JdGeoObject2D)obj;
  
			if (this.ZValue < Obj.ZValue) return -1;
			else if (this.ZValue > Obj.ZValue) return 1;
			else return 0;
		}

		//
		// TRANSFORMATION
		//
		public void ObjectTransform()
		{
			// The root is passed true, so its own matrix is not applied here; WorldTransform
			// applies it later.
			this.ObjectTransform1(true);
			TransformedObject=true;
		}
		private void ObjectTransform1(bool KeepOwnVertices)
		{
			// Children go first, so their T vertices hold their own transform before this object's
			// matrix is added on top through ObjectTransform2.
			foreach(object o in this.m_SubObjects)
			{
				JdGeoObject2D G=(JdGeoObject2D)o;
				G.ObjectTransform1(false);
			}
			if(!KeepOwnVertices)
			{
				// Rebuilds T from U each time, so repeated calls do not pile up transforms.
				JdMatrix33 M=m_mRotation*m_mTranslation; // erst rotieren, dann verschieben
				for(int i=0;i<m_UVertices.Length;i++) 
				{
					m_TVertices[i]=m_UVertices[i];
					MinX.Check((IComparable)m_UVertices[i].x);MinY.Check((IComparable)m_UVertices[i].y);
					MaxX.Check((IComparable)m_UVertices[i].x);MaxY.Check((IComparable)m_UVertices[i].y);
				}
				for(int i=0;i<m_UExtraVertices.Count;i++) 
				{ 
					m_TExtraVertices[i]=(JdPoint2D)m_UExtraVertices[i]; 
				}				
				// Applies this object's matrix to its own T points and recursively to all
				// descendants, which have already taken their own matrices.
				ObjectTransform2(M);
			}
			// Phases are passed true: their own vertices keep the previous T values and only their
			// children get transformed.
			foreach(object o in this.m_Phases)
			{ 
				JdGeoObject2D G=(JdGeoObject2D)o;
				G.ObjectTransform1(true);
			}
		}

		private void ObjectTransform2(JdMatrix33 M)
		{
			// Transforms the current T values in place, so every ancestor's call adds one more
			// matrix.
			for(int i=0;i<m_TVertices.Length;i++) 
			{ 
				m_TVertices[i]=JdPoint2D.TransformPoint2D(m_TVertices[i],M); 
				MinX.Check((IComparable)m_TVertices[i].x);MinY.Check((IComparable)m_TVertices[i].y);
				MaxX.Check((IComparable)m_TVertices[i].x);MaxY.Check((IComparable)m_TVertices[i].y);		
			}
			for(int i=0;i<m_TExtraVertices.Length;i++)
			{
				m_TExtraVertices[i]=JdPoint2D.TransformPoint2D(m_TExtraVertices[i],M);
			}
			foreach(JdGeoObject2D Obj in this.m_SubObjects)
			{
				Obj.ObjectTransform2(M);
			}
		}
		public void WorldTransform()
		{         
         // The root's own rotation and translation serve as the world matrix for the whole tree.
         JdMatrix33 M=m_mRotation*m_mTranslation;
         WorldTransform1(M);
         // Children reached here were already handled by WorldTransform1's recursion; since W is
         // always recomputed from T, the second pass gives the same result.
         foreach(object o in this.m_SubObjects)
         {
            JdGeoObject2D G=(JdGeoObject2D)o;
            G.WorldTransform1(M);
         }
         foreach(object o in this.m_Phases)
         {
            JdGeoObject2D G=(JdGeoObject2D)o;
            G.WorldTransform1(M);
         }   
			TransformedWorld=true;
		}
		private void WorldTransform1(JdMatrix33 M)
		{		
		   // Objects with no primitive types are skipped together with their children.
		   if(m_PrimitiveTypes.Length!=0)
			{
			 // The bounds start anew from the world positions, so earlier stages and places drop out.
			 MinX=new MinCheck();MinY=new MinCheck();MaxX=new MaxCheck();MaxY=new MaxCheck();
			 // Knotenpositionen verwandeln
			 for(int i=0;i<m_TVertices.Length;i++) 
			 { 
				 m_WVertices[i]=JdPoint2D.TransformPoint2D(m_TVertices[i],M); 
				 MinX.Check((IComparable)m_WVertices[i].x);MinY.Check((IComparable)m_WVertices[i].y);
				 MaxX.Check((IComparable)m_WVertices[i].x);MaxY.Check((IComparable)m_WVertices[i].y);
			 }
			 for(int i=0;i<m_TExtraVertices.Length;i++)
			 {
				m_WExtraVertices[i]=JdPoint2D.TransformPoint2D(m_TExtraVertices[i],M);
				MinX.Check((IComparable)m_WExtraVertices[i].x);MinY.Check((IComparable)m_WExtraVertices[i].y);
				MaxX.Check((IComparable)m_WExtraVertices[i].x);MaxY.Check((IComparable)m_WExtraVertices[i].y);
			 }
			 // die gewandelten Knotenpositionen wieder in den VertexBuffer übertragen
			 this.m_VertexBuffer.UpdateVertexPositions(m_WVertices);
			 // dabei mit den KindObjekten genauso verfahren
			 foreach(JdGeoObject2D Obj in this.m_SubObjects)
			 {
				// Children get the same matrix, and each pushes its W points into its own vertex
				// buffer.
				Obj.WorldTransform1(M);
			 }
			}
		}

		//
		// Zeichne das Objekt auf den Screen
		//
		public void AdjustToScreen(int WindowSizeX,int WindowSizeY,int BorderX,int BorderY,bool keepProportion)
		{AdjustToScreen(WindowSizeX, WindowSizeY, BorderX,  BorderY,  keepProportion, Min, Max);}

		public void AdjustToScreen(int WindowSizeX,int WindowSizeY,int BorderX,int BorderY,bool keepProportion,JdPoint2D Min,JdPoint2D Max)
		{			
			// Skips objects without primitive types, and their children as well.
			if(m_PrimitiveTypes.Length==0)  return;
			// The drawable area is the window minus a border on each side, e.g. 800x600 with
			// borders 50 gives 700x500.
			int WindowSizeX1=WindowSizeX-2*BorderX;
			int WindowSizeY1=WindowSizeY-2*BorderY;
			int i=0;
			foreach(JdPoint2D P in m_WVertices)
			{
				// Scales into the inner area, then shifts by the border, so Wi holds OpenGL window
				// positions with y pointing up.
				m_WiVertices[i]=WindowCoords(P,WindowSizeX1,WindowSizeY1,keepProportion,Min,Max);
				m_WiVertices[i].x+=BorderX;
				m_WiVertices[i].y+=BorderY;
				m_SVertices[i]=ScreenCoords(m_WiVertices[i],WindowSizeX1,WindowSizeY1,BorderX,BorderY);
				i++;
			}                   
			// The vertex buffer now holds window positions, replacing the world positions
			// WorldTransform wrote.
			this.m_VertexBuffer.UpdateVertexPositions(m_WiVertices);
			i=0;
			foreach(JdPoint2D P in m_WExtraVertices)
			{
				m_WiExtraVertices[i]=WindowCoords(P,WindowSizeX1,WindowSizeY1,keepProportion,Min,Max);
				m_WiExtraVertices[i].x+=BorderX;
				m_WiExtraVertices[i].y+=BorderY;
				m_SExtraVertices[i]=ScreenCoords(m_WiExtraVertices[i],WindowSizeX1,WindowSizeY1,BorderX,BorderY);
				i++;			
			}
			// Children receive the same Min/Max, so the whole tree shares one mapping.
			foreach(JdGeoObject2D Obj in this.m_SubObjects)
			{
				Obj.AdjustToScreen(WindowSizeX,WindowSizeY,BorderX,BorderY,keepProportion,Min,Max);
			}
		}

		public static JdPoint2D ObjectCoordsToScreenCoords(JdPoint2D ObjectCoords,int WindowSizeX,int WindowSizeY,int BorderX,int BorderY,bool keepProportion,JdPoint2D Min,JdPoint2D Max)
		{
			// Runs one point through the same steps as AdjustToScreen: scale, add border, flip y.
			int WindowSizeX1=WindowSizeX-2*BorderX;
			int WindowSizeY1=WindowSizeY-2*BorderY;
			JdPoint2D P=WindowCoords(ObjectCoords,WindowSizeX1,WindowSizeY1,keepProportion,Min,Max);
			P.x+=BorderX; P.y+=BorderY;
			return ScreenCoords(P,WindowSizeX1,WindowSizeY1,BorderX,BorderY);
		}
		public static JdPoint2D ScreenCoords(JdPoint2D P,int WindowSizeX,int WindowSizeY,int BorderX,int BorderY)
		{
			// Flips y inside the bordered area: with inner height 500 and border 50, window y 400
			// becomes 500-(400-50)+50 = 200.
			JdPoint2D P1=new JdPoint2D(P.x,WindowSizeY-(P.y-BorderY));
			P1.y+=BorderY;
			return P1;
		}
		public static JdPoint2D WindowCoords(JdPoint2D P,int WindowSizeX,int WindowSizeY,bool keepProportion,JdPoint2D Min,JdPoint2D Max)
		{
			JdPoint2D P1=new JdPoint2D(0,0);
			// Scale factor per axis: with Min (0,0), Max (10,5) and a 700x500 area, FactorX is 70
			// and FactorY is 100.
			double ObjSizeX=Max.x-Min.x;
			double ObjSizeY=Max.y-Min.y;
			double FactorX;
			// A zero extent sets that axis's factor to double.MaxValue instead of dividing, so
			// keepProportion takes the other axis's factor.
			if(JMath.DoubleEqual(ObjSizeX,0)) FactorX=double.MaxValue; else
			FactorX=((double)WindowSizeX)/ObjSizeX;
			double FactorY;
			if(JMath.DoubleEqual(ObjSizeY,0)) FactorY=double.MaxValue; else
			FactorY=((double)WindowSizeY)/ObjSizeY;
			// keepProportion uses the smaller factor on both axes, 70 in the example, so (10,5)
			// maps to (700,350).
			if(keepProportion) 
			{ 
				if(FactorX<FactorY) FactorY=FactorX; else FactorX=FactorY;
			}
			else
			{ 
				// Without keepProportion a zero extent on either axis throws.
				if(JMath.DoubleEqual(ObjSizeX,0)||JMath.DoubleEqual(ObjSizeY,0)) 
				throw new Exception("Division durch Null in ScrenCoords"); 
			}
			P1.x=FactorX*(P.x-Min.x);
			P1.y=FactorY*(P.y-Min.y);
			return P1;
		}

		public static JdPoint2D ScreenCoordToObjectCoords(JdPoint2D ScreenCoords,
			int WindowSizeX,
			int WindowSizeY,
			int BorderX,
			int BorderY,
			bool keepProportion,
			JdPoint2D Min,
			JdPoint2D Max)
		{
			// Reverses ObjectCoordsToScreenCoords: removes the border, flips y back and divides by
			// the same factors.
			JdPoint2D P=ScreenCoords;
			WindowSizeX-=2*BorderX;
			WindowSizeY-=2*BorderY;
			P.y-=BorderY;
			// With the example, screen (750,200) gives y 200-50 = 150, then 500-150 = 350, then x
			// 750-50 = 700.
			P.y=WindowSizeY-P.y;
			P.x-=BorderX;
			JdPoint2D P1=new JdPoint2D(0,0);
			double ObjSizeX=Max.x-Min.x;
			double ObjSizeY=Max.y-Min.y;
			double FactorX=((double)WindowSizeX)/ObjSizeX;
			double FactorY=((double)WindowSizeY)/ObjSizeY;
			if(keepProportion) 
			{ 
				if(FactorX<FactorY) FactorY=FactorX; else FactorX=FactorY;
			}
			// Dividing by 70 and adding Min gives back (10,5); this path has no zero-extent guard.
			P1.x=P.x/FactorX+Min.x;
			P1.y=P.y/FactorY+Min.y;
			return P1;
		}

		//
		// Rendermethoden
		//

		public void Render()
		{
			if(m_PrimitiveTypes.Length==0) return;
			// Texturing is switched per object, because GL state carries over from the last object
			// drawn.
			if(m_Texture==null)
				{Gl.glDisable(Gl.GL_TEXTURE_2D);}
			else
			{
				Gl.glEnable(Gl.GL_TEXTURE_2D);
				JTextureManager.setTexture(m_Texture);
			}
			// Colour, position and texture coordinate arrays come from the vertex buffer, whose
			// positions are whatever the last transform or AdjustToScreen wrote.
			Gl.glColorPointer(4,Gl.GL_FLOAT,0,m_VertexBuffer.m_Colors);
			Gl.glVertexPointer(2,Gl.GL_DOUBLE,0,m_VertexBuffer.m_Positions);
			Gl.glTexCoordPointer(2,Gl.GL_DOUBLE,0,m_VertexBuffer.m_TexturCoords);
			for(int i=0;i<m_IndexBuffers.Length;i++)
			{
				// Each index buffer is drawn with its paired primitive type; NONE draws nothing.
				switch(m_PrimitiveTypes[i])
				{
					// Point size is set only for POINTS, from PointSize in pixels.
					case PrimitiveTypes.POINTS		   : Gl.glPointSize((float)this.m_PointSize);Gl.glDrawElements(Gl.GL_POINTS		  ,m_IndexBuffers[i].m_Indices.Length,Gl.GL_UNSIGNED_INT,m_IndexBuffers[i].m_Indices);break;
					case PrimitiveTypes.LINES		   :												 Gl.glDrawElements(Gl.GL_LINES         ,m_IndexBuffers[i].m_Indices.Length,Gl.GL_UNSIGNED_INT,m_IndexBuffers[i].m_Indices);break; 
					case PrimitiveTypes.LINE_STRIP	   :												 Gl.glDrawElements(Gl.GL_LINE_STRIP    ,m_IndexBuffers[i].m_Indices.Length,Gl.GL_UNSIGNED_INT,m_IndexBuffers[i].m_Indices);break;    
					case PrimitiveTypes.LINE_LOOP	   :												 Gl.glDrawElements(Gl.GL_LINE_LOOP	  ,m_IndexBuffers[i].m_Indices.Length,Gl.GL_UNSIGNED_INT,m_IndexBuffers[i].m_Indices);break;    
					case PrimitiveTypes.TRIANGLES	   :												 Gl.glDrawElements(Gl.GL_TRIANGLES     ,m_IndexBuffers[i].m_Indices.Length,Gl.GL_UNSIGNED_INT,m_IndexBuffers[i].m_Indices);break;    
					case PrimitiveTypes.TRIANGLE_STRIP :											 Gl.glDrawElements(Gl.GL_TRIANGLE_STRIP,m_IndexBuffers[i].m_Indices.Length,Gl.GL_UNSIGNED_INT,m_IndexBuffers[i].m_Indices);break; 
					case PrimitiveTypes.TRIANGLE_FAN   :											 Gl.glDrawElements(Gl.GL_TRIANGLE_FAN  ,m_IndexBuffers[i].m_Indices.Length,Gl.GL_UNSIGNED_INT,m_IndexBuffers[i].m_Indices);break;    
					case PrimitiveTypes.QUADS		   :												 Gl.glDrawElements(Gl.GL_QUADS		  ,m_IndexBuffers[i].m_Indices.Length,Gl.GL_UNSIGNED_INT,m_IndexBuffers[i].m_Indices);break;    
					case PrimitiveTypes.QUAD_STRIP 	   :											 Gl.glDrawElements(Gl.GL_QUAD_STRIP    ,m_IndexBuffers[i].m_Indices.Length,Gl.GL_UNSIGNED_INT,m_IndexBuffers[i].m_Indices);break;    
					case PrimitiveTypes.POLYGON_CONVEX :											 Gl.glDrawElements(Gl.GL_POLYGON       ,m_IndexBuffers[i].m_Indices.Length,Gl.GL_UNSIGNED_INT,m_IndexBuffers[i].m_Indices);break;       
					case PrimitiveTypes.NONE :	break;
				}
			}

			// Children are drawn after this object's primitives, so they appear over it.
			foreach(JdGeoObject2D Obj in m_SubObjects)
					{ Obj.Render();
					}

			// Labels are placed at Wi positions, so they need AdjustToScreen to have run; they are
			// drawn last, over all geometry.
			if(this.ShowLabels)
				{foreach(ObjText Text in this.m_Texts)
					{
						if(Text.idxPos>=0)
						{
							JdPoint2D Pos=m_WiVertices[Text.idxPos];
							JText.Render(Text.Text,new JPoint2D((float)Pos.x,(float)Pos.y),Text.Color,JTEXT_FONTS.GLUT_BITMAP_HELVETICA_10);
						}
						else
						{
							// Negative indices select extra vertices, e.g. -1 → extra vertex 0.
							JdPoint2D Pos=m_WiExtraVertices[-(Text.idxPos+1)];
							JText.Render(Text.Text,new JPoint2D((float)Pos.x,(float)Pos.y),Text.Color,JTEXT_FONTS.GLUT_BITMAP_HELVETICA_10);
						}
					}
				}
		}

		//
		// ToString und Ausgabe an die OS-Console
		//
		public override string ToString()
		{
			// Five-line summary: name, vertex count, child count and both transform flags.
			string TempS="";
			TempS+="Name        : "+m_Name+"\n";
			TempS+="nVertices   : "+m_UVertices.Length+"\n";
			TempS+="nSubObjects : "+m_SubObjects.Count+"\n";
			TempS+="Obj.Transf. : "+TransformedObject+"\n";
			TempS+="Wrl.Transf. : "+TransformedWorld+"\n";
			return TempS;
		}
		public void OutIndices()
		{
			// Logs each primitive type with its index buffer, pairing the two arrays by index.
			for(int i=0;i<m_IndexBuffers.Length;i++)
			J.LOG("PType: "+m_PrimitiveTypes[i]+"  IB["+i+"]:"+m_IndexBuffers[i]);
		}
		public void OutUVertices()
		{
			J.LOG("Vertices Untransformiert (lokale Objektkoordinaten");
			// Logs every untransformed vertex; the other Out methods below do the same for the
			// other stages.
			for(int i=0;i<m_UVertices.Length;i++)
			J.LOG(m_UVertices[i]);
		}
		public void OutTVertices()
		{
			J.LOG("Vertices Transformiert (Absolute Objektkoordinaten");
			for(int i=0;i<m_TVertices.Length;i++)
			J.LOG(m_TVertices[i]);
		}
		public void OutWVertices()
		{
			J.LOG("Vertices Transformiert (Weltkoordinaten");
			for(int i=0;i<m_WVertices.Length;i++)
			J.LOG(m_WVertices[i]);
		}
		public void OutWiVertices()
		{
			J.LOG("Vertices Transformiert (Windowskoordinaten");
			for(int i=0;i<m_WiVertices.Length;i++)
			J.LOG(m_WiVertices[i]);
		}
		public void OutSVertices()
		{
			J.LOG("Vertices Transformiert (Screenkoordinaten");
			for(int i=0;i<m_SVertices.Length;i++)
			J.LOG(m_SVertices[i]);
		}
	}
}
