/*
 * Gives an item's level cap by grade: 10 for D through SS, 16 for SSS, 17 for SSS_2 and X, 18 for
 * SSS_3, and MinItemLevel (0) for any other grade. MaxItemLevel reads one value from
 * LocalFormulaTable on each access, regardless of grade.
 */
using ServerLibrary.Packets;
using Assets.Script.Engine;

public static class ItemMaxLevelHelper
{
	public const int MinItemLevel = 0;
    public static int MaxItemLevel { get { return LocalFormulaTable.Get(LocalFormulaDataTitle.ItemMaxLevel).Value; } }    
	public static int GetMaxItemLevel(GradeType grade)
	{
		switch(grade)
		{

		case GradeType.D:
			return 10;
		case GradeType.C:
			return 10;
		case GradeType.B:
			return 10;
		case GradeType.A:
			return 10;
		case GradeType.S:
			return 10;
		case GradeType.SS:
			return 10;
		case GradeType.SSS:
			return 16;
		case GradeType.SSS_2:
		case GradeType.X:
			return 17;
		case GradeType.SSS_3:
			return 18;
		default:
			return MinItemLevel;
        }
	}
    }
