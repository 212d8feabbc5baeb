/*
 * Shows a looping slideshow of textures loaded from Resources under "CartoonCutScene/", with next
 * and previous buttons and automatic paging. It also shows a progress bar, a percent label and a
 * state text, all set from outside. Every page change resets the auto-advance timer, so a manual
 * click restarts the 15-second wait.
 */
using UnityEngine;

public class CartoonCutScene : MonoBehaviour 
{
	#region static names
	private const string BASE_PATH = "CartoonCutScene/";
	private const float AUTO_CHANGE_PAGE_TIME = 15.0f;
	#endregion

	#region properties
	[SerializeField] private UIButton m_nextPageButton;
	[SerializeField] private UIButton m_prevPageButton;
	[SerializeField] private UITexture m_Image;
    [SerializeField] private UILabel m_infoLabel;
	
	[SerializeField] private string[] m_textureNames;

	[Header ("State Information")]
	[SerializeField] private UIProgressBar m_stateGuage;
	[SerializeField] private GameObject m_stateGuageEffect;
	[SerializeField] private UILabel m_stateGuageLabel;
	[SerializeField] private UILabel m_stateLabel;

	/// <summary>
	/// Starts at 0, so Start loads the first texture name; Start indexes the array directly, so it
	/// needs at least one name.
	/// </summary>
	private int m_pageIndex;
	private float m_fTick;
	#endregion
	#region unity life cycle
	// Use this for initialization
	void Start () 
	{
		OnLoadTexture(m_textureNames[m_pageIndex]);
		InvalidateButtons();

		SetStateInformation(string.Empty, 0f);

        m_infoLabel.text = "Ver." + ExecuteVersion.GetVersionString();
    }	
	// Update is called once per frame
	void Update () 
	{
		// The timer grows only on frames that don't change the page. Once it passes 15 seconds the
		// page moves on, wrapping from the last page to the first.
		if (m_fTick > AUTO_CHANGE_PAGE_TIME) 
		{
			m_pageIndex++;

			if(m_pageIndex >= m_textureNames.Length)
			{
				m_pageIndex = 0;
			}

			OnChangePage();
		}
		else 
		{
			m_fTick += Time.deltaTime;
		}
	}
	#endregion
	#region public interfaces
	public void SetStateInformation(string downloadState, float value)
	{
		m_stateLabel.text = downloadState;
		m_stateGuage.value = value;

		// The cast truncates: a value of 0.456 becomes 45.6, then 45, and the label shows "45%".
		string str = string.Format("{0}%", (int)(value * 100));
		m_stateGuageLabel.text = str;

		m_stateGuage.value = value;

		// The effect is visible only between 2.5% and 97.5%, so it stays hidden at 0 and at 1.
		m_stateGuageEffect.gameObject.SetActive(value >= 0.025f && value <= 0.975f);
	}
	#endregion
	#region input callbacks
	public void OnClickNextPage()
	{		
		if (m_pageIndex < (m_textureNames.Length - 1)) 
		{
			m_pageIndex++;
		}
		else
		{
			m_pageIndex = 0;
		}

		OnChangePage();
	}	 

	public void OnClickPrevPage()
	{
		if (0 < m_pageIndex)
		{
			m_pageIndex--;
		}
		else 
		{
			// From the first page this wraps around to the last.
			m_pageIndex = m_textureNames.Length - 1;
		}
		OnChangePage();
	}
	#endregion
	#region private procedures

	private void OnChangePage()
	{
		OnLoadTexture(m_textureNames[Mathf.Clamp(m_pageIndex, 0, m_textureNames.Length - 1)]);
		InvalidateButtons();
		m_fTick = 0f;
	}

	private void InvalidateButtons()
	{
	}

	private void OnLoadTexture(string textureName)
	{
		// Resources.Load returns null for a name that doesn't exist, which leaves the image
		// without a texture.
		m_Image.mainTexture = Resources.Load<Texture>(BASE_PATH + textureName);
	}

	#endregion
}
