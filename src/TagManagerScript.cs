/*
 * Runs a mode in which the player swaps between the current player creature and a second creature
 * built from the battle tag sub-class id. CreateCreature must run first: it fills the creature
 * list, sets up the tag camera and applies the pair's buff. UseCreatureTag swaps at once.
 * UseCreatureStriker instead starts an out-skill, and Update finishes the swap once that skill
 * ends. Every swap goes through ChangeCreature, which advances the index, parks the outgoing
 * creature hidden above the player and moves the incoming one into its place.
 */
using System;
using System.Collections.Generic;
using ServerLibrary;
using ServerLibrary.Packets;
using Assets.Script.Engine;
using UnityEngine;

public class TagManagerScript
{
    /// <summary>
    /// Index 0 is whichever creature was the player when CreateCreature ran; the tag creature
    /// follows it. m_tagIndex is the entry of the current player.
    /// </summary>
    private readonly List<CreatureScript> m_creatures = new List<CreatureScript>();
    private TagCameraTarget m_tagCamera;
    private int m_tagIndex;

    public Action<CreatureScript, CreatureScript> OnChangeCreature;

    /// <summary>
    /// True only when a sub-class id other than ClassID.Invalid is set; every public entry point
    /// returns early otherwise.
    /// </summary>
    private static bool IsVaild
    {
        get { return Engine.Instance.BattleTagSubClassId != ClassID.Invalid.RawValue; }
    }

    /// <summary>
    /// The parking spot is 15 units above the current player, where inactive creatures are kept.
    /// </summary>
    private static Vector3 WaitPosition
    {
        get { return Engine.Instance.Player.Position + new Vector3(0f, 15f, 0f); }
    }

    public void CreateCreature()
    {
        if (!IsVaild)
        {
            return;
        }

        m_creatures.Add(Engine.Instance.Player);
        var a_info = Engine.Instance.GetPlayerInfo(Engine.Instance.BattleTagSubClassId);
        a_info.NetID = new NetID(1);
        CreateTagCreature(a_info);
		m_tagCamera = new TagCameraTarget(Engine.Instance.Player);
		Engine.Instance.Camera.SetTarget(m_tagCamera, false, string.Empty, 0.5f, -1f);
        // This runs after the tag creature has been added, so the buff loop covers both creatures.
        CreateTagBuff();
    }

    private void CreateTagCreature(CreatureInfo creatureInfo)
    {
        var a_creature = Engine.Instance.InstantiateCreature(creatureInfo.ClassID, WaitPosition);
        a_creature.HasNameMark = false;
        a_creature.HasHpBar = false;
        a_creature.InitCreature(creatureInfo, true, true, true, true, CreatureShaderUtil.LightQuality.OnePixelLight);
        Engine.Instance.ApplyStageBless(a_creature, Engine.Instance.GetStageBlessArray());
        // The creature is built hidden, inactive and untargetable at the waiting position until a
        // swap brings it in.
        a_creature.Hide(CreatureHide.All, CreatureHidePriority.BySelfDestroy);
        a_creature.Activate = false;
        a_creature.ExcludeToBeTarget = true;
        m_creatures.Add(a_creature);
    }
    
    private void CreateTagBuff()
    {
        var a_tagBuffData = Engine.Instance.DataManager.m_tagBuffTable.GetBuffData(Engine.Instance.Player.ClassID, Engine.Instance.BattleTagSubClassId);
        if(a_tagBuffData == null)
        {
            return;
        }

        // If either lookup fails, no creature gets the buff and no error is raised.
        var a_buffData = Engine.Instance.DataManager.m_buffTable.GetBuffData(new BuffTypeID(a_tagBuffData.buffTypeId));
        if(a_buffData == null)
        {
            return;
        }

        for(int a_cIx = 0; a_cIx < m_creatures.Count; a_cIx++)
        {
            if(m_creatures[a_cIx] == null)
            {
                continue;
            }

            // Each creature gets the same buff type, and its HP is refilled to max after the buff
            // is applied.
            m_creatures[a_cIx].BuffManager.ApplyBuff(a_buffData.TypeID, 1, 10000, 0, null);
            m_creatures[a_cIx].FillHpToMax();
        }
    }

    private void ChangeCreature(Vector3 offsetPosition, float offsetRotationY)
    {
        m_tagIndex++;
        // This cycles through the list: with two creatures, index 0 becomes 1 and 1 wraps back to
        // 0.
        m_tagIndex %= m_creatures.Count;

        var a_cOut = Engine.Instance.Player;
        var a_cIn = m_creatures[m_tagIndex];
        // The swap is skipped here, but the index has already advanced.
        if (a_cIn == null || a_cOut == a_cIn)
        {
            return;
        }
        
        // The offset is turned by the outgoing creature's facing, so (0, 0, 2) lands two units in
        // front of it, and a zero offset reuses its position.
        var a_position = a_cOut.Position + a_cOut.transform.rotation*offsetPosition;
        var a_rotationY = a_cOut.RotationY + offsetRotationY;

        a_cOut.ClearMotionEffectAndSound();
        a_cOut.BuffManager.TagOut();
        a_cOut.InitAI(SystemAIType.Dummy, Vector3.zero, 0);
        a_cOut.Hide(CreatureHide.All, CreatureHidePriority.BySelfDestroy);
        a_cOut.Activate = false;
        a_cOut.ExcludeToBeTarget = true;
        // Position and rotation were read above, before this move, so the incoming creature takes
        // the spot the outgoing one left.
        a_cOut.Position = WaitPosition;

        a_cIn.Position = a_cIn.GetValidPosition(a_position);
        a_cIn.RotationY = a_rotationY;
        a_cIn.Hide(CreatureHide.None, CreatureHidePriority.BySelfDestroy);
        a_cIn.Activate = true;
        a_cIn.ExcludeToBeTarget = false;
        a_cIn.InitAI(SystemAIType.Player, Vector3.zero, 0);
        Engine.Instance.MoveController = new MoveController(a_cIn);

        m_tagCamera.SetActiveTarget(a_cIn);

        // From here on Engine.Instance.Player is the incoming creature, so callers that use Player
        // after ChangeCreature act on that creature.
        Engine.Instance.Player = a_cIn;
        a_cIn.BuffManager.TagIn();

        // Listeners receive the outgoing creature first, then the incoming one.
        Util.Fire(OnChangeCreature, a_cOut, a_cIn);
    }

    public void UseCreatureTag()
    {
        if (!IsVaild)
        {
            return;
        }

        if (Engine.Instance.Player.IsDead)
        {
            return;
        }

        // The swap uses no offset, and the skill below is used by the creature that was just
        // swapped in.
        ChangeCreature(Vector3.zero, 0f);
        Engine.Instance.Player.UseStrikerSkill(Engine.Instance.Player.ButtonMapping.RidableDead);
    }

    private bool m_usingStriker;
    private Vector3 m_strikerInPositionOffset;
    private float m_strikerInRotationYOffset;

    public void UseCreatureStriker()
    {
        if (!IsVaild)
        {
            return;
        }

        if (Engine.Instance.Player.IsDead)
        {
            return;
        }

        m_usingStriker = true;
        m_strikerInPositionOffset = Engine.Instance.Player.ButtonMapping.StrikerInPositionOffset;
        // The vertical part is dropped, so only a horizontal offset reaches the swap position.
        m_strikerInPositionOffset.y = 0f;
        m_strikerInRotationYOffset = Engine.Instance.Player.ButtonMapping.StrikerInRotationYOffset;
        // Only the out-skill runs now, on the current creature; UpdateUsingStriker performs the
        // swap later.
        Engine.Instance.Player.UseStrikerSkill(Engine.Instance.Player.ButtonMapping.StrikerOutSkill);
    }

    public void Update()
    {
        if (!IsVaild)
        {
            return;
        }

        UpdateUsingStriker();
    }

    private void UpdateUsingStriker()
    {
        if (!m_usingStriker)
        {
            return;
        }
        
        // This check repeats each frame until the out-skill has finished.
        if (Engine.Instance.Player.IsSkilling)
        {
            return;
        }

        ChangeCreature(m_strikerInPositionOffset, m_strikerInRotationYOffset);
        Engine.Instance.Player.UseStrikerSkill(Engine.Instance.Player.ButtonMapping.StrikerInSkill);
        // Cooltimes of the incoming creature are cleared after its in-skill starts, and resetting
        // the flag makes the swap run only once.
        Engine.Instance.Player.CooltimeManager.Clear();
        m_usingStriker = false;
    }
}
