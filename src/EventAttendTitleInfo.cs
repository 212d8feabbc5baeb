/// <summary>
/// Holds an attendance event's title, subtitle and background URL string, as set by the
/// constructor.
/// </summary>
public class EventAttendTitleInfo
{
    public string m_title;
    public string m_subTitle;
    public string m_backGroundURL;

    public EventAttendTitleInfo(string title, string subTitle, string backGround)
    {
        m_title = title;
        m_subTitle = subTitle;
        m_backGroundURL = backGround;
    }
}
