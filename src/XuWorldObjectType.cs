/*
 * Four power-of-two object kinds; All (15) combines them.
 */
namespace Teltatro
{
	public enum XuWorldObjectType
	{
	    FixedObject = 1,
		FixedObjectWithSubObjects = 2,
		MoveObject = 4,
		MoveWithSubObjects = 8,
		
		All = FixedObject|FixedObjectWithSubObjects|MoveObject|MoveWithSubObjects
	}
}
