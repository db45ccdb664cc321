/*
 * Declares a buffer-holding struct and two flag enums that name standard sky boxes and floors.
 * Each named member is a distinct power of two, so several can be ORed into one value and tested
 * bitwise.
 */
using System;
using Tao.OpenGl;

namespace Teltatro
{
	public struct SIBuf
	{
		public IndexBuffer pIB;
		
		public int[] IB;
		public int nIndic;
		public int nDr;
		
		public int nDiff;
		public int minIdx;
	}
	
	[Flags]
	public enum StdSkyboxes
	{
		Mauer1 = 1,
		Quad = 2,
		d = 4,
		arcd = 8,
		arcn = 16,
		arcss = 32,
		c2nite = 64,
		cliffedge = 128,
		desdusk = 256,
		desnoon = 512,
		forest = 1024,
		holo = 2048,
		Ainletdusk = 4096,
		io = 8192,
		Amine = 16384,
		ANebular= 32768,
		ALMmnts_1 = 65536,
		LMmnts_2 = 131072,
		EnvMap = 262144,
		Asnowcliff = 524288,
		snowy = 1048576,
		Asunbeams = 2097152,
		tropday = 4194304,
		tropical = 8388608,
		tropical2 = 16777216,
		tropseadusk = 33554432,
		/// <summary>
		/// All sets all 26 bits, from 1 up to 33554432, so its value is 67108863.
		/// </summary>
		All = Mauer1|Quad|d|arcd|arcn|arcss|c2nite|cliffedge|desdusk|desnoon|forest|holo|Ainletdusk|io|Amine|ANebular|ALMmnts_1|LMmnts_2|EnvMap|Asnowcliff|snowy|Asunbeams|tropday|tropical|tropical2|tropseadusk
	}

	[Flags]
	public enum StdFloors
	{
		astrol = 1,
		Quad = 2,
		Mauer1 = 4,
		All = astrol|Quad|Mauer1
	}
}
