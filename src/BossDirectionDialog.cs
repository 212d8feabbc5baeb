/*
 * Plays a timed boss intro banner, driven by a state machine in Update. SetData fills the class
 * and name labels, stores two delays and starts the sequence; until then the state stays Ready and
 * nothing happens. After the first delay the "start" clip plays, and once it finishes the second
 * delay counts down. Then the "end" clip plays, and when it ends the object destroys itself.
 */
using UnityEngine;

using Assets.Script.Engine;

public class BossDirectionDialog : MonoBehaviour
{
    public UILabel classLabel;
    public UILabel nameLabel;
    public UnityEngine.Animator animator;
    public UITextureLoaderFromAssetBundle m_textBackground;

    [SerializeField]
    private string m_backgroundURL;

    float m_fadeInDelayTime;
    float m_fadeOutDelayTime;

    /// <summary>
    /// Starts as Ready, the first enum value, so Update idles until SetData changes it.
    /// </summary>
    State m_state;

    void Start()
    {
        m_textBackground.SetTextureName(m_backgroundURL);
    }

    void Update()
    {
        switch(m_state)
        {
            case State.Ready:
                return;
            case State.FadeInDelay:
                UpdateFadeInDelay();
                break;
            case State.FadeIn:
                UpdateFadeIn();
                break;
            case State.FadeOutDelay:
                UpdateFadeOutDelay();
                break;
            case State.FadeOut:
                UpdateFadeOut();
                break;
        }
    }

    void UpdateFadeInDelay()
    {
        // Counts down with the engine's delta time. A fadeInDelay of 0.5 with steps of 0.1 reaches
        // zero on the fifth frame and triggers then.
        m_fadeInDelayTime -= Engine.Instance.DeltaTime;
        if(m_fadeInDelayTime <= 0f)
        {
            animator.Play("start");
            m_state = State.FadeIn;
        }
    }

    void UpdateFadeIn()
    {
        // normalizedTime reaches 1 when the current layer-0 state has played through once.
        if(animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
        {
            m_state = State.FadeOutDelay;
        }
    }

    void UpdateFadeOutDelay()
    {
        m_fadeOutDelayTime -= Engine.Instance.DeltaTime;
        if(m_fadeOutDelayTime <= 0f)
        {
            animator.Play("end");
            m_state = State.FadeOut;
        }
    }

    void UpdateFadeOut()
    {
        if(animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
        {
            // Destroys the whole GameObject, so this object cannot be reused after the banner
            // ends.
            Destroy(gameObject);
        }
    }


    public void SetData(int nameID, string nameString, float fadeInDelay, float fadeOutDelay)
    {
        // nameID is looked up through NameTable for the class label, while nameString is shown
        // unchanged.
        classLabel.text = NameTable.GetNickName(nameID);
        nameLabel.text = nameString;

        m_fadeInDelayTime = fadeInDelay;
        m_fadeOutDelayTime = fadeOutDelay;

        m_state = State.FadeInDelay;
    }

    enum State
    {
        Ready,
        FadeInDelay,
        FadeIn,
        FadeOutDelay,
        FadeOut
    }
}
