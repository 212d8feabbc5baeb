/*
 * Declares the command-skill manager contract and a no-op implementation whose button is never
 * enabled, whose Launch always reports success and whose skill range is unbounded.
 */
using Assets.Script;
using Assets.Script.Engine;
using UnityEngine;

public interface ICommandSkillManager
{
    void SetDisable();
    bool ButtonEnabled { get; }
    float SkillRange { get; }
    void SetEnable(int skillID, float buttonEnableTime);
    bool Launch();
    void Update();
}

public class NullCommandSkillManager : ICommandSkillManager
{
    public bool ButtonEnabled { get { return false; } }
    public void SetEnable(int skillID, float buttonEnableTime) { }
    public bool Launch() { return true; }
    public void Update() { }
    public void SetDisable() { }
    public float SkillRange { get { return float.MaxValue; } }
}
