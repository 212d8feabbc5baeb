/*
 * Adds no behaviour of its own beyond DialogComponent.
 */
using UnityEngine;

public class MultipleNoticeShopDialog : DialogComponent
{
}
