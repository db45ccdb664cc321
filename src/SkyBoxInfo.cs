namespace Teltatro
{
	public class SkyBoxInfo
	{
		public float MaxTexValueX;
		public float MaxTexValueY;
		public bool IsFloor = false;
		public string Name;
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
				Exists = false;
				
				string test = JFile.FindFullFileName(value);
				
				if(test != "")
				{
					Exists = true;
					Floor = test;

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
						test = test.Remove(test.Length - 6, 6);
						Floor = test + "dn.bmp";
						Top = test + "up.bmp";
						Left = test + "lf.bmp";
						Right = test + "rt.bmp";
						Front = test + "ft.bmp";
						Back = test + "bk.bmp";
					}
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
	}
}
