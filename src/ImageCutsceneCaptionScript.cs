/*
 * Shows cutscene captions in sequence from dialog table ids chosen by the player's class, one per
 * ShowCaption call, and hides the caption dialog on request or when destroyed.
 */
using Assets.Script.Engine;
using UnityEngine;

public class ImageCutsceneCaptionScript : MonoBehaviour
{
    public int[] m_dialogTableIdsPc1;
    public int[] m_dialogTableIdsPc2;
    public int[] m_dialogTableIdsPc3;
    public int[] m_dialogTableIdsPc4;
    public int[] m_dialogTableIdsPc5;
    public int[] m_dialogTableIdsPc6;

    /// <summary>
    /// Class IDs 0 to 5 pick lists Pc1 to Pc6; any other ID gives null.
    /// </summary>
    private int[] DialogTableIds
    {
        get
        {
            switch (Engine.Instance.PCClassID)
            {
                case 0:
                    return m_dialogTableIdsPc1;
                case 1:
                    return m_dialogTableIdsPc2;
                case 2:
                    return m_dialogTableIdsPc3;
                case 3:
                    return m_dialogTableIdsPc4;
                case 4:
                    return m_dialogTableIdsPc5;
                case 5:
                    return m_dialogTableIdsPc6;
                default:
                    return null;
            }
        }
    }

    private int m_dialogCursor;

    public void ShowCaption()
    {
        var dialogTableIds = DialogTableIds;
        // A missing list or one already used up logs a warning and shows nothing.
        if (dialogTableIds == null || m_dialogCursor >= dialogTableIds.Length)
        {
            Debug.LogWarning("Caption is end");
            return;
        }

        int id = dialogTableIds[m_dialogCursor];
        // Advancing before the lookup means the first call shows the first id, the second call the
        // second, and so on.
        ++m_dialogCursor;

        string caption = DialogTable.Get(id).Desc;
        Engine.Instance.UIContainer.CreateCaptionDialog(true, caption);
    }

    public void HideCaption()
    {
        Engine.Instance.UIContainer.CreateCaptionDialog(false, string.Empty);
    }

    private void OnDestroy()
    {
        // 캡션은 없앤다
        Engine.Instance.UIContainer.CreateCaptionDialog(false, string.Empty);
    }
}
