/// <summary>
/// Holds one menu grid entry: its icon sprite name, label, enabled state and identifier number,
/// each set once by the constructor.
/// </summary>
public class CommonMenuBarRendererDatas {
    public string IconURL;
    public string MenuName;
    public bool ButtonEnabled;
    public int ButtonIdentifier;

    public CommonMenuBarRendererDatas(string icon, string name, bool buttonEnable, int identifierNumber) {
        IconURL = icon;
        MenuName = name;
        ButtonEnabled = buttonEnable;
        ButtonIdentifier = identifierNumber;
    }
}
