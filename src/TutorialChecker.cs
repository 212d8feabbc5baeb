/*
 * Routes UI button presses during tutorials. While the guide manager is showing a guide, a press
 * the current step allows advances the guide. Otherwise, once StartTutorialEvent has run, a press
 * whose identifier is in the given set runs the registered callback. EndTutorialEvent clears all
 * event state.
 */
using System;
using System.Collections.Generic;
using Assets.Script.Engine;

public class TutorialChecker {
    private readonly TutorialGuideManager m_guideManager;

    public bool m_tutorialEventStarted;
    private HashSet<int> m_activateButtonIdentifiers;
    private Action m_onEvent;

    public TutorialChecker(TutorialGuideManager guideManager) {
        m_guideManager = guideManager;
    }

    /// <summary>
    /// Unlike EndTutorialEvent this keeps m_onEvent, but OnEvent cannot call it until
    /// StartTutorialEvent runs again.
    /// </summary>
    public void Reset() {
        m_tutorialEventStarted = false;
        m_activateButtonIdentifiers = null;
    }

    public void StartTutorialEvent(HashSet<int> activateButtonIdentifiers, Action onEvent) {
        m_tutorialEventStarted = true;
        m_onEvent = onEvent;
        m_activateButtonIdentifiers = activateButtonIdentifiers;
    }

    public void OnEvent(int identifier) {
        if (m_guideManager.TutorialStarted) {
            if (Engine.Instance.TutorialGuideManager.CheckButtonIdentifier(identifier)) {
                Engine.Instance.TutorialGuideManager.PlayNext();
            }
        } else if (m_tutorialEventStarted) {
            if (m_onEvent != null) {
                if (m_activateButtonIdentifiers != null) {
                    if (m_activateButtonIdentifiers.Contains(identifier)) {
                        m_onEvent();
                    }
                }
            }
        }
    }

    public void EndTutorialEvent() {
        m_tutorialEventStarted = false;
        m_activateButtonIdentifiers = null;
        m_onEvent = null;
    }
}
