/*
 * Supplies per-mark depth values and fades a mark container in or out with a TweenAlpha.
 */
using UnityEngine;

public class CreatureMarkContainer : MonoBehaviour
{
	private const int Max_Depth = 299;

    private static int m_createureMarkGuildDepth = 0;
    public static int m_playerGuildDepth = 1000;

	public static int CreateureMarkGuildDepth
	{
		get 
		{
			// Hands out 0 through 299 in turn. After returning 299 the counter reads 300, so the
			// next call resets it and returns 0.
			if( m_createureMarkGuildDepth > Max_Depth )
			{
				m_createureMarkGuildDepth = 0;
			}
            return m_createureMarkGuildDepth++; 
        }
	}

	public static int PlayerMarkGuildDepth
	{
		get
		{
			return m_playerGuildDepth;
		}
	}

    public void SetContainerVisibleMode(bool state, float fadeTime = 0.2f)
    {
        TweenAlpha tw;
        if (state)
        {
            tw = TweenAlpha.Begin(this.gameObject, fadeTime, 1f);
            tw.from = 0;
        }
        else
        {
            tw = TweenAlpha.Begin(this.gameObject, fadeTime, 0f);
            tw.from = 1;
        }
    }
}
