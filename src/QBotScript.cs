/*
 * Cheat helpers that act on the player's enemies. ForceStageClear kills every active, living
 * enemy, including those excluded from targeting. It then activates the stage manager, the spawn
 * managers and the event stages, and marks rescue hostages as rescued. A second kill pass follows,
 * so creatures activated in between die too. ActionAllEnemies applies one ActionOrder to each
 * eligible creature.
 */
using System;
using Assets.Script;
using Assets.Script.Engine;
using Assets.Script.Logic.Stage;
using UnityEngine;
using Assets.Script.Engine.Option;

public class QBotScript
{
    private enum ActionOrder
    {
        Die,
        Groggy,
        GroggyDown,
        FullHp,
    }

    public static void ForceStageClear()
    {
        ActionAllEnemies(ActionOrder.Die, true);

        {
            StageManagerScript stageManager = UnityEngine.Object.FindObjectOfType<StageManagerScript>();

            if (stageManager != null)
            {
                stageManager.ActivateAllForCheat();
            }
        }

        {
            GameObject[] gos = GameObject.FindGameObjectsWithTag("SpawnManager");

            if (gos != null)
            {
                foreach (GameObject go in gos)
                {
                    MonsterSpawnManagerScript manager = go.GetComponent<MonsterSpawnManagerScript>();

                    manager.ActivateAllForCheat();
                }
            }
        }

        {
            EventStageScript[] eventStageScripts = UnityEngine.Object.FindObjectsOfType<EventStageScript>();

            foreach (EventStageScript eventStageScript in eventStageScripts)
            {
                eventStageScript.ActivateCreatures();
            }
        }

        {
            RescueModeScript rescueModeScript = UnityEngine.Object.FindObjectOfType<RescueModeScript>();

            if (rescueModeScript != null)
            {
                foreach (CreatureScript hostage in rescueModeScript.m_hostages)
                {
                    hostage.RescueCompleted = true;
                }
            }
        }

        // Catches creatures that the activation steps above have just brought in.
        ActionAllEnemies(ActionOrder.Die, true);
    }

    /// <summary>
    /// Skips null, inactive and dead creatures and non-enemies. Targeting-excluded creatures are
    /// skipped only when forceStageClear is false. With no creature repository it does nothing.
    /// </summary>
    private static void ActionAllEnemies(ActionOrder actionOrder, bool forceStageClear = false)
    {
        if (Engine.Instance.CreatureRepository == null)
        {
            return;
        }

        CreatureScript[] creatures = Engine.Instance.CreatureRepository.ClonedTargets;

        foreach (CreatureScript creature in creatures)
        {
            if (Util.IsNull(creature))
            {
                continue;
            }

            if (!creature.Activate)
            {
                continue;
            }

            if (creature.IsDead)
            {
                continue;
            }

            if (creature.ExcludeToBeTarget && !forceStageClear)
            {
                continue;
            }

            if (!Engine.Instance.Player.IsEnemy(creature))
            {
                continue;
            }

            switch (actionOrder)
            {
                case ActionOrder.Die:
                {
                    creature.Die(DefeatType.None);

                    break;
                }

                case ActionOrder.Groggy:
                {
                    // Creatures that can never go groggy are left untouched.
                    if (creature.GroggyInfo == GroggyInfo.NeverOccur)
                    {
                        break;
                    }

                    bool down;
                    // The down result is not used.
                    creature.OnDamaged(Engine.Instance.Player, 1, 100f, AttackTable.AttackPriority.Rare, DefeatType.None, GroggyType.Groggy, 100, false, false, false, out down);

                    break;
                }

                case ActionOrder.GroggyDown:
                {
                    if (creature.GroggyInfo == GroggyInfo.NeverOccur)
                    {
                        break;
                    }

                    bool down;
                    creature.OnDamaged(Engine.Instance.Player, 1, 100f, AttackTable.AttackPriority.Rare, DefeatType.None, GroggyType.GroggyDown, 100, false, false, false, out down);

                    break;
                }

                case ActionOrder.FullHp:
                {
                    creature.FillHpToMax();

                    break;
                }

                default:
                    // Reached only for a value outside the declared orders.
                    throw new ArgumentOutOfRangeException("actionOrder");
            }
        }
    }
}
