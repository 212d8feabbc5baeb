using Assets.Script.Engine;

/// <summary>A line of the help (QuestionTable): its id, text, the help page and section it belongs to, and whether it is a title or a description.</summary>
public class QuestionInfo
{
	public int ID;
	public string Desc;
	public HelpType helpType;
	public SubHelpType subType;
	public TextType TextType;

	public QuestionInfo(int key, string desc, HelpType helpType, SubHelpType subType, TextType textType)
	{
		ID = key;
		Desc = desc;
		this.helpType = helpType;
		this.subType = subType;
		TextType = textType;
	}
}
