/*
 * Grade ranks from None through D up to SSS variants and X.
 */
namespace Assets.Script.Engine
{
    public enum GradeType
    {
        None,
        D,
        C,
        B,
        A,
        S,
        SS,
        SSS,
        SSS_2,
        SSS_3,
		X,
    }
}
