// Stand-in for NGUI: UIWidgetContainer, the base of grids, buttons, toggles and progress bars.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
