/*
 * Builds and drives the floating UI attached to a creature: a name/HP mark, a speech bubble, its
 * target-view entry in the combat HUD, an edge-of-screen indicator arrow, lock and dispatch
 * markers, and popup damage, heal and text marks. SetOwner must run before CreateMark. CreateMark
 * builds the mark and bubble once from team-specific templates. LateUpdate does nothing until
 * m_markScript exists; after that, each frame it repositions the mark and bubble, refreshes the
 * HUD target view and sets what is visible. Popup marks are separate objects created on demand,
 * and OnDestroy returns the pooled mark, lock and dispatch objects to the pool.
 */
using System;
using System.Collections;
using ServerLibrary.Packets.Guild;
using UnityEngine;

namespace Assets.Script.Engine
{
    public class CreatureMarkScript : MonoBehaviour
    {
        /// <summary>
        /// Owner creature set through SetOwner; CreateMark logs an error and builds nothing while
        /// it is null.
        /// </summary>
        private CreatureScript m_creature;
        /// <summary>
        /// Also acts as the "created" flag: CreateMark returns early once it is set, LateUpdate and
        /// the bubble methods skip while it is null, and DestroyCharacterMark clears it so
        /// CreateMark can build again.
        /// </summary>
        private CharacterMark m_markScript;
        private SpeechBubbleContainer m_speechBubbleContainer;
        private CreatureMarkContainer m_markContainer;
        // isVisible : 코옵 화살표 활성화 여부, value : 캐릭터가 가지고 있는 회전 값
        public Action<bool, float> CoopIndicatorRotation;
        /// <summary>
        /// Created only by CreateMark when the creature asks for a lock mark and the prefab exists;
        /// returned to the pool in OnDestroy.
        /// </summary>
        private GameObject m_lockMark;
        /// <summary>
        /// Toggled by SetDispatch and returned to the pool in OnDestroy.
        /// </summary>
        private GameObject m_dispatchMark;

        public void SetOwner(CreatureScript creatureScript)
        {
            m_creature = creatureScript;
        }

        /// <summary>
        /// Builds the mark at most once, so repeated calls are harmless; every later per-frame
        /// update depends on this having succeeded.
        /// </summary>
        public void CreateMark()
        {
            if (m_markScript != null)
            {
                return;
            }

            if (m_creature == null)
            {
                Debug.LogError("[CreatureMarkScript] creature is null");
                return;
            }

            // The container is fetched before any early return below, so it can be set even when
            // no mark gets built.
            m_markContainer = Engine.Instance.UIContainer.GetCretureMarkContainer();
            GameObject markGameObject;
            SpeechBubbleContainer speechBubbleContainer;

            // Team membership picks both the mark prefab and the speech bubble template, so
            // friendly and enemy creatures get different visuals.
            if (m_creature.IsMyTeam)
            {
                markGameObject = GameObjectPool.Instantiate(Engine.Instance.DataManager.m_friendMarkPrefab);
                speechBubbleContainer = Engine.Instance.DataManager.m_speechBubbleContainer;
            }
            else
            {
                markGameObject = GameObjectPool.Instantiate(Engine.Instance.DataManager.m_enemyMarkPrefab);
                speechBubbleContainer = Engine.Instance.DataManager.m_enemySpeechBubbleContainer;
            }

            if (markGameObject == null)
            {
                return;
            }

            // If the pooled object has no CharacterMark it goes back to the pool and m_markScript
            // stays null, so a later CreateMark call can try again.
            m_markScript = markGameObject.GetComponent<CharacterMark>();
            if (m_markScript == null)
            {
                GameObjectPool.Destroy(markGameObject);
                return;
            }

            // Scale is reset to one after reparenting under the mark container so the mark keeps
            // unit scale inside that container.
            m_markScript.transform.parent = m_markContainer.transform;
            m_markScript.transform.localScale = Vector3.one;
            m_markScript.SetType(m_creature.CreatureType);

            // 말풍선
            m_speechBubbleContainer = (SpeechBubbleContainer) Instantiate(speechBubbleContainer);
            // The bubble is a plain Instantiate copy, not a pooled object, placed under the shared
            // speech-bubble container.
            m_speechBubbleContainer.transform.parent = Engine.Instance.UIContainer.GetSpeechBubbleContainers().transform;
            m_speechBubbleContainer.transform.localScale = Vector3.one;

            m_markScript.SetVisibleStatus(m_creature.HasNameMark, m_creature.HasHpBar);

            // Title, royal rank and guild labels are applied only to players in Normal combat. In
            // FreeForAll only the local creature's name turns yellow. SetNameMark runs last in
            // every case, with the creature's RoyalRank.
            if (m_creature.HasNameMark)
            {
                if (Engine.Instance.CombatType == CombatType.Normal)
                {
                    if (m_creature.CreatureType == CreatureType.Player)
                    {
                        if (m_creature.EquippedTitle > 0)
                        {
                            SetEquippedTitle(m_creature.EquippedTitle);
                        }

                        if (m_creature.RoyalRank > 0)
                        {
                            SetRoyalRankIcon(m_creature.RoyalRank);
                        }

                        SetGuildMarkInfos();
                    }
                }

                if (Engine.Instance.CombatType == CombatType.FreeForAll)
                {
                    if (m_creature.IsMySelf)
                    {
                        m_markScript.SetNameLabelColor(Color.yellow);
                    }
                }

                m_markScript.SetNameMark(m_creature.Name, m_creature.RoyalRank);
            }

            // The lock mark is positioned once at the creature's position; nothing in this class
            // moves it afterwards.
            if (m_creature.ShowLockMark && (Engine.Instance.DataManager.m_characterLockPrefab != null))
            {
                m_lockMark = GameObjectPool.Instantiate(Engine.Instance.DataManager.m_characterLockPrefab);
                m_lockMark.transform.position = m_creature.Position;
                m_lockMark.transform.localScale = Vector3.one;
            }
        }

        private void SetGuildMarkInfos()
        {
            // The guild mark text is passed as empty here; the emblem comes from GuildMarkInfo on
            // the next line.
            m_markScript.SetGuildLabel(m_creature.GuildName, string.Empty);
            m_markScript.SetGuildMarkLabel(m_creature.GuildMarkInfo);
            m_markScript.SetGuildFlagDepth(m_creature.IsMySelf);
        }

        /// <summary>
        /// Needs a built mark, because m_markScript is used without a null check. An unknown title
        /// id clears the title label by passing null. The name mark is then re-applied with the
        /// creature's current name and RoyalRank.
        /// </summary>
        public void SetEquippedTitle(int equippedTitle)
        {
            var title = ServerLibrary.Packets.MissionTable.GetTitle(equippedTitle);

            m_markScript.SetTitleLabel(title != null ? title.Name : null);

            m_markScript.SetNameMark(m_creature.Name, m_creature.RoyalRank);
        }

        public void SetRoyalRankIcon(int royalRank)
        {
            // The result of GetRoyalRankInfo is read directly for its IconURL.
            m_markScript.SetRoyalRankIcon(ServerLibrary.Packets.MissionTable.GetRoyalRankInfo(royalRank).IconURL);
        }

        /// <summary>
        /// Unlike CreateMark, this passes -1 as the rank instead of the creature's RoyalRank.
        /// </summary>
        public void SetNameMark(string playerName)
        {
            if (m_markScript != null)
            {
                m_markScript.SetNameMark(playerName, -1);
            }
        }

        public void SetGuildName(string guildName, string guildMark)
        {
            if (m_markScript != null)
            {
                m_markScript.SetGuildLabel(guildName, guildMark);
            }
        }

        public void SetGuildMark(GuildEmblemMiniInfo markInfo)
        {
            if (m_markScript != null)
            {
                m_markScript.SetGuildMarkLabel(markInfo);
            }
        }

        /// <summary>
        /// The "change" label variants go to separate CharacterMark setters; like the setters
        /// above, they do nothing before the mark exists.
        /// </summary>
        public void SetChangeGuildName(string guildName, string guildMark)
        {
            if (m_markScript != null)
            {
                m_markScript.SetGuildChangeLabel(guildName, guildMark);
            }
        }

        public void SetChangeGuildMark(GuildEmblemMiniInfo markInfo)
        {
            if (m_markScript != null)
            {
                m_markScript.SetGuildChangeMarkLabel(markInfo);
            }
        }

        /// <summary>
        /// Sends the same groggy and own-team-statue flags as UpdateTargetView, with visibility
        /// forced to false.
        /// </summary>
        private void DisableTargetView()
        {
            if (Engine.Instance.UIContainer.CombatHUDScene == null)
            {
                return;
            }

            // Target View를 활성화 시키지 않는 대상은 TargetViewVisibleStatus에서 비활성화 시킨다.
            Engine.Instance.UIContainer.CombatHUDScene.TargetViewVisibleStatus(
                m_creature.NetID,
                false,
                m_creature.m_useGroggyValue,
                m_creature.CreatureType == CreatureType.Statue && m_creature.IsMyTeam);
        }

        private void UpdateTargetView()
        {
            if (Engine.Instance.UIContainer.CombatHUDScene == null)
            {
                return;
            }

            // The HP gauge rules decide whether this creature gets a HUD target view at all.
            var shouldActivateTargetView = ShouldShowHpGauge();

            Engine.Instance.UIContainer.CombatHUDScene.TargetViewVisibleStatus(
                m_creature.NetID,
                shouldActivateTargetView,
                m_creature.m_useGroggyValue,
                m_creature.CreatureType == CreatureType.Statue && m_creature.IsMyTeam);

            if (shouldActivateTargetView)
            {
                // The HUD value is HpRate scaled by creature kind: ×2 for bosses, ×3 for own-team
                // statues and ×2 for everything else. The boss check comes first. For example,
                // HpRate 0.4 becomes 0.8 for a regular monster and 1.2 for an own-team statue.
                var hpRatePadingWithScaleValue = m_creature.HpRate;
                var isStatue = m_creature.CreatureType == CreatureType.Statue && m_creature.IsMyTeam;

                if (CreatureTypeHelper.IsBoss(m_creature.CreatureType))
                {
                    hpRatePadingWithScaleValue *= 2;
                }
                else if (isStatue)
                {
                    hpRatePadingWithScaleValue *= 3;
                }
                else
                {
                    hpRatePadingWithScaleValue *= 2;
                }

                Engine.Instance.UIContainer.CombatHUDScene.SetTargetData(
                    m_creature.NetID,
                    m_creature.Hp.RawValue,
                    m_creature.Name,
                    m_creature.m_useGroggyValue,
                    isStatue,
                    hpRatePadingWithScaleValue);
            }
        }

        /// <summary>
        /// The checks run in order: no HUD, then creature resource setting, then death. The first
        /// one that fails returns false.
        /// </summary>
        private bool ShouldShowHpGauge()
        {
            // 전투씬HUD가 null이면 켜지 못한다.
            if (Engine.Instance.UIContainer.CombatHUDScene == null)
            {
                return false;
            }

            // 몬스터 리소스 설정에 켜지 않음으로 되어있는게 우선.
            if (!m_creature.ShouldShowHpGauge)
            {
                return false;
            }

            // Dead상태에서는 백엔드에서 즉시 off 하도록 되어있으나, 네트워크 딜레이 등의 이유로 자연스럽지 않게 꺼지는 경우가 있다.
            // 몬스터가 죽은 상태에서는 UI가 켜지지 않게 코드에 반영했다.
            if (m_creature.IsDead)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// LateUpdate runs after every Update, so the mark follows this frame's movement. The three
        /// update calls come before the hide check, so hiding overrides the target-view state that
        /// UpdateTargetView set in the same frame.
        /// </summary>
        private void LateUpdate()
        {
            if (m_markScript == null)
            {
                return;
            }

            UpdateMark();
            UpdateTargetView();
            UpdateSpeechBubble();

            if (m_creature.MarkDisabled || Engine.Instance.HideInteractiveUI || m_creature.IsHide(CreatureHide.UI))
            {
                DisableTargetView();

                // 전투씬 숨김에 대해서는 Hud의 visibleChilds의 설정에 따름.
                m_markScript.SetVisibleNameMark(false);
                m_markScript.SetVisibleHpBar(false);
            }
            else
            {
                m_markScript.SetVisibleNameMark(m_creature.HasNameMark);

                // HP 게이지가 필요 없다면 머리위 UI를 끄고, HP 게이지가 필요하다면 머리위 UI를 킨다.
                m_markScript.SetVisibleHpBar(m_creature.HasHpBar && !ShouldShowHpGauge());
            }
        }

        private void UpdateMark()
        {
            // The anchor is the creature's mid-height above its root. For example, a height of 2
            // puts the anchor 1 unit above RootPosition. The indicator uses the same point.
            var worldPosition = m_creature.RootPosition + new Vector3(0, m_creature.Height * 0.5f, 0);
            m_markScript.transform.localPosition = Engine.Instance.GetWorldToUIPosition(worldPosition);

            UpdateIndicator(worldPosition);

            // Fill is refreshed every frame from HpRate, not on HP change events.
            m_markScript.SetHpPercent(m_creature.HpRate);
        }

        private void UpdateSpeechBubble()
        {
            // Copies the mark's UI position, so it must run after UpdateMark in the same frame.
            m_speechBubbleContainer.transform.localPosition = m_markScript.transform.localPosition;
        }

        /// <summary>
        /// The arrow is shown only for living creatures outside the local team that are not hidden
        /// by the creature or by the global UI flag. A subscribed CoopIndicatorRotation forces the
        /// edge calculation even when the arrow is hidden. When neither applies, the position and
        /// rotation stay zero.
        /// </summary>
        private void UpdateIndicator(Vector3 position)
        {
            // 코옵이 아닐 경우에도 반대 진형의 화살표는 출력한다.
            var visibleIndicator = m_creature.Hp.RawValue > 0 == true && !m_creature.IsMyTeam == true;

            var uiPosition = Vector3.zero;
            var rotation = 0f;

            visibleIndicator = visibleIndicator && !m_creature.HideIndicator;
            visibleIndicator = visibleIndicator && !Engine.Instance.HideInteractiveUI;
            visibleIndicator = visibleIndicator && !m_creature.IsHide(CreatureHide.UI);

            if (visibleIndicator || CoopIndicatorRotation != null)
            {
                Vector3 viewportPosition;
                // The result of the edge-viewport test is ANDed in, so the arrow also depends on
                // that test.
                visibleIndicator &= CommonMath.GetEdgeViewportPoint(position, out viewportPosition, out rotation);

                uiPosition = Engine.Instance.GetViewportToUIPosition(viewportPosition);

                if (CoopIndicatorRotation != null)
                {
                    // The callback receives visibility before the UserControlHalt check below, so
                    // it can report visible while the mark's own arrow is hidden.
                    CoopIndicatorRotation(visibleIndicator, rotation);
                }
            }

            if (m_markScript != null)
            {
                var visible = !Engine.Instance.UserControlHalt.Halt && visibleIndicator;
                m_markScript.ShowIndicator(visible, uiPosition, rotation);
            }
        }

        private void OnDestroy()
        {
            DestroyCharacterMark();

            if (m_lockMark != null)
            {
                GameObjectPool.Destroy(m_lockMark);
                m_lockMark = null;
            }

            if (m_dispatchMark != null)
            {
                // The dispatch mark is destroyed with the extra true argument, unlike the lock
                // mark above.
                GameObjectPool.Destroy(m_dispatchMark, true);
                m_dispatchMark = null;
            }
        }

        /// <summary>
        /// The bubble is only cleared before the mark returns to the pool; the bubble object itself
        /// stays alive.
        /// </summary>
        public void DestroyCharacterMark()
        {
            if (m_markScript != null)
            {
                m_speechBubbleContainer.Clear();
                GameObjectPool.Destroy(m_markScript.gameObject);
                m_markScript = null;
            }
        }

        /// <summary>
        /// With showHitPosition, the number appears beside the attacker. The direction comes from
        /// the Y rotation between attacker and creature, is normalised and scaled to 2.5, and is
        /// placed 2.5 up. For example, direction (0, 1) gives attackerPosition + (0, 2.5, 2.5).
        /// Otherwise the number sits at the creature's top.
        /// </summary>
        public void ShowDamageMark(bool isCritical, int damageValue, bool showHitPosition, Vector3 attackerPosition)
        {
            //대기실일 때에는 데미지마크를 보여주지 않는다.
            if (Engine.Instance.CanFight == false)
            {
                return;
            }

            Vector3 displayPosition;

            if (showHitPosition)
            {
                // 공격 방향 구하기
                var rotation = CommonMath.GetRotationY(attackerPosition, m_creature.RootPosition);
                var direction = CommonMath.RotateToVec2(rotation);

                direction.Normalize();

                // 히트 대상 바로 옆(2.5m 쯤 떨어진 곳) 에서 데미지 청룡~ 하고 보여주기..
                direction *= 2.5f;
                displayPosition = attackerPosition + new Vector3(direction.x, 2.5f, direction.y);
            }
            else
            {
                displayPosition = m_creature.Position + new Vector3(0, m_creature.Height, 0);
            }

            var damageMark = GetDamageMarkScript();
            // The third argument is true for creatures outside the local team.
            damageMark.setData(isCritical, damageValue.ToString(), m_creature.IsMyTeam == false, displayPosition, 1f, false);
        }

        public void ShowAvoid(ServerLibrary.Packets.NetID attackerID)
        {
            //대기실일 때에는 데미지마크를 보여주지 않는다.
            if (Engine.Instance.CanFight == false)
            {
                return;
            }

            Vector3 displayPosition = m_creature.Position + new Vector3(0, m_creature.Height, 0);

            var myself = Engine.Instance.Player;
            // "Miss" appears only if the attacker is the local player's NetID or the Player
            // reports IsMySelf.
            if (attackerID == myself.NetID || myself.IsMySelf)
            {
                var damageMark = GetDamageMarkScript();
                damageMark.setData(false, "Miss", m_creature.IsMyTeam == false, displayPosition, 1f, true);
            }
        }

        public void ShowIncHpMark(int value)
        {
            //대기실일 때에는 데미지마크를 보여주지 않는다.
            if (Engine.Instance.CanFight == false)
            {
                return;
            }

            // Non-negative changes on enemy players are not shown, while losses always are. The
            // sign is written by hand: 15 becomes "+15", and -30 is flipped and shown as "30".
            if (value >= 0 && !m_creature.IsMyTeam && m_creature.CreatureType == CreatureType.Player)
            {
                return;
            }
            Vector3 displayPosition = m_creature.Position + new Vector3(0, m_creature.Height, 0);

            var displayText = string.Empty;

            var damageMark = GetDamageMarkScript();

            if (value >= 0)
            {
                displayText = "+";
            }
            else
            {
                value *= -1;
            }

            displayText += value.ToString();

            damageMark.setData(false, displayText, m_creature.IsMyTeam == false, displayPosition, 1f, false);
        }

        public void ShowContents(string contents, float speed = 1f)
        {
            //대기실일 때에는 데미지마크를 보여주지 않는다.
            if (Engine.Instance.CanFight == false)
            {
                return;
            }

            Vector3 displayPosition = m_creature.Position + new Vector3(0, m_creature.Height, 0);

            var damageMark = GetDamageMarkScript();
            damageMark.setData(contents, displayPosition, false, speed);
        }

        /// <summary>
        /// Unlike the other popups, this skips the CanFight check, uses plain Instantiate under
        /// UIRoot instead of the pool, and calls the two-argument SetData overload.
        /// </summary>
        public void ShowKillPoint(int value)
        {
            Vector3 displayPosition = m_creature.Position + new Vector3(0, m_creature.Height, 0);

            var markGameObject = Instantiate(Engine.Instance.DataManager.m_damageMarkPrefab) as GameObject;
            markGameObject.transform.parent = Engine.Instance.UIRoot.transform;
            markGameObject.transform.localScale = Vector3.one;

            var damageMark = markGameObject.GetComponent<DamageMark>();

            damageMark.SetData(value, displayPosition);
        }

        /// <summary>
        /// Pooled objects keep their previous parent, so UIRoot is attached only when there is
        /// none. The mark is then placed at local x 10000 until the caller's setData positions it.
        /// </summary>
        private static DamageMark GetDamageMarkScript()
        {
            var markGameObject = GameObjectPool.Instantiate(Engine.Instance.DataManager.m_damageMarkPrefab);
            // 메모리 패치 직후에 가끔 UIRoot가 없어지는 경우가 있어 체크 후 붙이도록 한다.
            if (markGameObject.transform.parent == null)
            {
                markGameObject.transform.parent = Engine.Instance.UIRoot.transform;
                markGameObject.transform.localScale = Vector3.one;
            }
            markGameObject.transform.localPosition = new Vector3(10000, 0, 0);

            return markGameObject.GetComponent<DamageMark>();
        }

        /// <summary>
        /// The bubble is created together with the mark, so a null mark also means there is no
        /// bubble to use.
        /// </summary>
        public void CreateSpeechBubble(string speech, float delayTime, bool overridePrevious)
        {
            if (m_markScript == null)
            {
                return;
            }

            m_speechBubbleContainer.CreateSpeechBubble(speech, delayTime, overridePrevious);
        }

        public void CreateStateDisplayBubble(bool state, string speech)
        {
            if (m_markScript == null)
            {
                return;
            }

            m_speechBubbleContainer.StateDisplayBubble(state, speech);
        }

        public void HideSpeechBubble()
        {
            // The hide happens one second later on a coroutine, which Unity stops if this object
            // is disabled or destroyed first.
            StartCoroutine(HideSpeechBubbleDelay());
        }

        private IEnumerator HideSpeechBubbleDelay()
        {
            yield return new WaitForSeconds(1f);

            m_speechBubbleContainer.HideBubble();
        }

        public void SetNameLabelColor(Color color)
        {
            // No null check, so this can only be called after CreateMark has built the mark.
            m_markScript.SetNameLabelColor(color);
        }

        /// <summary>
        /// Without a dispatch prefab this does nothing. Enabling creates the marker only once. Its
        /// offset is rotated by the creature's rotation: an offset of (0, 0, 1) on a creature
        /// turned 90° about Y ends up at Position + (1, 0, 0).
        /// </summary>
        public void SetDispatch(bool isDispatch)
        {
            if (Engine.Instance.DataManager.m_characterDispatchPrefab == null)
            {
                return;
            }

            if (isDispatch)
            {
                if (m_dispatchMark == null)
                {
                    m_dispatchMark = GameObjectPool.Instantiate(Engine.Instance.DataManager.m_characterDispatchPrefab);
                    m_dispatchMark.transform.rotation = m_creature.transform.rotation;
                    m_dispatchMark.transform.position = m_creature.Position + m_creature.transform.rotation * Engine.Instance.DataManager.m_characterDispatchOffset;
                    m_dispatchMark.transform.localScale = Vector3.one;
                }
            }
            else if (m_dispatchMark != null)
            {
                GameObjectPool.Destroy(m_dispatchMark, true);
                m_dispatchMark = null;
            }
        }
    }
}
