/*
 * Wraps the InventoryWindow on the same object as a dialog. It reports opening and closing through
 * dialogShow, raises the player's light quality while enabled and lowers it on disable or dispose.
 * It turns the engine culling mask off after fade-in and back on when leaving. Fade-out and
 * DisposeDialog are ignored until the window finishes loading.
 */
using UnityEngine;
using ServerLibrary.Packets;
using Assets.Script.Engine;

public class InventoryDialog : DialogComponent 
{
    private InventoryWindow m_inventoryWindow;

    public System.Action<bool> dialogShow;

    public InventoryWindow Window { get { return m_inventoryWindow; } }

    protected override void Awake()
    {
        InitDepth();
        // The window is looked up on this object only once.
        if (m_inventoryWindow == null)
        {
            m_inventoryWindow = gameObject.GetComponent<InventoryWindow>();
        }
    }

	// Use this for initialization
	protected override void Start ()
    {
        if (dialogShow != null)
            dialogShow(true);
	}

    protected override void OnEnable()
    {
        base.OnEnable();

        if (!Util.IsNull(Engine.Instance.Player))
        {
            Engine.Instance.Player.ChangeLimitLightQuality(CreatureShaderUtil.LightQuality.ManyPixelLight);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (!Util.IsNull(Engine.Instance.Player))
        {
            Engine.Instance.Player.ChangeLimitLightQuality(CreatureShaderUtil.LightQuality.OnePixelLight);
        }
    }

    void OnDispose()
    {
        base.OnDispose();

        if (!Util.IsNull(Engine.Instance.Player))
        {
            Engine.Instance.Player.ChangeLimitLightQuality(CreatureShaderUtil.LightQuality.OnePixelLight);
        }
    }

    public void DestroyDialog()
    {
        // Skips the LoadComplete check that DisposeDialog and fadeOutEffect apply.
        DisposeImplement();
    }

    protected override void FadeInFinished()
    {
        base.FadeInFinished();
        Engine.CullingMask(false);
    }

    public override void fadeOutEffect(float delayTime = 0)
    {
        // Closing is refused while the window is still loading.
        if (m_inventoryWindow != null && m_inventoryWindow.LoadComplete == false)
        {
            return;
        }

        Engine.CullingMask(true);
        if (dialogShow != null)
            dialogShow(false);

        base.fadeOutEffect(delayTime);
    }

    protected override void DisposeImplement()
    {
        Engine.CullingMask(true);

        // The window is closed and refreshed before base disposal runs.
        if (m_inventoryWindow != null)
        {
            m_inventoryWindow.OnClose();
            m_inventoryWindow.OnRefreshDialog();
        }

        if (dialogShow != null)
            dialogShow(false);

        base.DisposeImplement();
    }

    public override void DisposeDialog()
    {
        if (m_inventoryWindow != null && m_inventoryWindow.LoadComplete == false)
        {
            return;
        }

        base.Dispose();
    }

    public void OnExitButtonClick(GameObject target)
    {
        fadeOutEffect();
    }
}
