// Stand-in for NGUI: UIRect, the base of widgets and panels; it keeps an alpha.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	float mAlpha = 1f;

	public virtual float alpha
	{
		get { return mAlpha; }
		set { mAlpha = value; }
	}
}
