/*
 * Exposes four Renderer references as public fields that Unity serializes, so they can be assigned
 * in the editor.
 */
using UnityEngine;

public class GuildFlagBindScript : MonoBehaviour
{
    public Renderer m_baseRenderer;
    public Renderer m_lineRenderer;
    public Renderer m_mainRenderer;
    public Renderer m_subRenderer;
}
