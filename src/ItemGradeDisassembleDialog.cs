/// <summary>
/// Picks the grades of items to disassemble at once from one inventory tab.
/// </summary>
public class ItemGradeDisassembleDialog : ItemGradeSelectDialog
{
}
