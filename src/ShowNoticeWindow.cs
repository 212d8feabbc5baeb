/*
 * Declares an empty MonoBehaviour that holds no fields or behaviour.
 */
using UnityEngine;
using ServerLibrary.Packets;

public class ShowNoticeWindow : MonoBehaviour
{
}
