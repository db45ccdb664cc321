/*
 * Resolves a base path into image files for a sky box or a floor, and builds the textured geometry
 * to draw them. The constructor sets IsFloor before Path because the Path setter reads IsFloor.
 * The setter fills Exists and the face file fields, and ToGeoObject3D turns those fields into
 * quads through Face.
 */
namespace Teltatro
{
	public class SkyBoxInfo
	{
		public float MaxTexValueX;
		public float MaxTexValueY;
		public bool IsFloor = false;
		public string Name;
		/// <summary>
		/// Becomes true only when the Path setter finds a file. Otherwise the face fields keep
		/// their earlier values, which are empty after construction.
		/// </summary>
		public bool Exists;
		
		public string Floor = "";
		public string Top = "";
		public string Left = "";
		public string Right = "";
		public string Front = "";
		public string Back = "";

		public SkyBoxInfo(string Path, bool IsFloor, float MaxTexValueX, float MaxTexValueY)
		{
			this.IsFloor = IsFloor;
			this.MaxTexValueX = MaxTexValueX;
			this.MaxTexValueY = MaxTexValueY;
			this.Path = Path; //legt die übrigen Eigenschaften fest (siehe Eigenschaft)
			Name = JFile.RemoveRootFromFilename(Path);
		}
		
		public string Path
		{
			set
			{
				// Tries the path exactly as given, then value plus "rt.bmp", "rt.jpg" and
				// "rt.tga"; the first hit wins.
				Exists = false;
				
				string test = JFile.FindFullFileName(value);
				
				if(test != "")
				{
					Exists = true;
					Floor = test;

					// One found image serves all six faces of a box. For a floor, only Floor is
					// set.
					if(IsFloor == false)
					{
						Top = test;
						Left = test;
						Right = test;
						Front = test;
						Back = test;
					}
				}
				else
				{
					//bmp
					test = JFile.FindFullFileName(value + "rt.bmp");
					if (test != "")
					{
						Exists = true;
						// Cuts the six characters of "rt.bmp" from the found name to get the
						// shared prefix. A hit of sky/boxrt.bmp leaves sky/box, which gives
						// sky/boxdn.bmp, sky/boxup.bmp and so on.
						test = test.Remove(test.Length - 6, 6);
						Floor = test + "dn.bmp";
						Top = test + "up.bmp";
						Left = test + "lf.bmp";
						Right = test + "rt.bmp";
						Front = test + "ft.bmp";
						Back = test + "bk.bmp";
					}
					// Checked again so that a later format is tried only when no earlier one was
					// found.
					if (Exists == false)
					{
						//jpg
						test = JFile.FindFullFileName(value + "rt.jpg");
						if (test != "")
						{
							Exists = true;
							test = test.Remove(test.Length - 6, 6);
							Floor = test + "dn.jpg";
							Top = test + "up.jpg";
							Left = test + "lf.jpg";
							Right = test + "rt.jpg";
							Front = test + "ft.jpg";
							Back = test + "bk.jpg";
						}
					}
					if (Exists == false)
					{
						//tga
						test = JFile.FindFullFileName(value + "rt.tga");
						if (test != "")
						{
							Exists = true;
							test = test.Remove(test.Length - 6, 6);
							Floor = test + "dn.tga";
							Top = test + "up.tga";
							Left = test + "lf.tga";
							Right = test + "rt.tga";
							Front = test + "ft.tga";
							Back = test + "bk.tga";
						}
					}
				}
			}
		}

		/// <summary>
		/// The box or floor to draw: six inward faces of a cube of half size Size around the
		/// origin (Front at -z, Back +z, Left -x, Right +x, Top +y, Floor -y), or one floor quad at
		/// y=0, each textured up to MaxTexValueX/Y.
		/// </summary>
		public GeoObject3D ToGeoObject3D(float Size)
		{
			float s = Size;
			GeoObject3D Box = new GeoObject3D("Skybox");
			if(IsFloor)
			{
				// The floor case builds one quad at height 0 and returns here, ignoring the other
				// face fields.
				Box.addSubObject(Face("Floor", Floor, new JPoint(-s,0,s), new JPoint(s,0,s), new JPoint(s,0,-s), new JPoint(-s,0,-s)));
				return Box;
			}
			Box.addSubObject(Face("Front", Front, new JPoint(-s,-s,-s), new JPoint(s,-s,-s), new JPoint(s,s,-s), new JPoint(-s,s,-s)));
			Box.addSubObject(Face("Back", Back, new JPoint(s,-s,s), new JPoint(-s,-s,s), new JPoint(-s,s,s), new JPoint(s,s,s)));
			Box.addSubObject(Face("Left", Left, new JPoint(-s,-s,s), new JPoint(-s,-s,-s), new JPoint(-s,s,-s), new JPoint(-s,s,s)));
			Box.addSubObject(Face("Right", Right, new JPoint(s,-s,-s), new JPoint(s,-s,s), new JPoint(s,s,s), new JPoint(s,s,-s)));
			Box.addSubObject(Face("Top", Top, new JPoint(-s,s,-s), new JPoint(s,s,-s), new JPoint(s,s,s), new JPoint(-s,s,s)));
			Box.addSubObject(Face("Floor", Floor, new JPoint(-s,-s,s), new JPoint(s,-s,s), new JPoint(s,-s,-s), new JPoint(-s,-s,-s)));
			return Box;
		}

		/// <summary>
		/// One textured quad; the corners go bottom-left, bottom-right, top-right, top-left as seen
		/// from inside the box.
		/// </summary>
		private GeoObject3D Face(string Name, string File, JPoint BL, JPoint BR, JPoint TR, JPoint TL)
		{
			JColor White = new JColor(1,1,1);
			// The texture coordinates follow the corner order, so with both limits set to 1 the
			// image covers each face once.
			JVertex[] Vertices = {
				new JVertex(BL, White, new JPoint2D(0, 0)),
				new JVertex(BR, White, new JPoint2D(MaxTexValueX, 0)),
				new JVertex(TR, White, new JPoint2D(MaxTexValueX, MaxTexValueY)),
				new JVertex(TL, White, new JPoint2D(0, MaxTexValueY))};
			return new GeoObject3D(Name, new JPoint(), new Vector3(), Vertices, new IndexBuffer(4),
				PrimitiveTypes.QUADS, JTextureManager.GetJImage(File));
		}
	}
}
