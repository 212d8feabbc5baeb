/*
 * Keeps reusable instances of each prefab so that spawning and destroying objects does not keep
 * creating and destroying them. The static Instantiate and Destroy calls go to the single live
 * pool component, or fall back to plain Unity instantiate and destroy when none exists. Each
 * prefab gets its own queue of unused instances, keyed by the prefab's instance ID. One shared
 * table, keyed by each pooled instance's ID, tracks whether that instance is rented, waiting to
 * return, or returned. A returned instance is not queued at once: it waits in a two-stack line and
 * goes back to its queue in a later LateUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Engine
{
    public class GameObjectPool : MonoBehaviour
    {
        /// <summary>
        /// Number of instances created when a prefab is rented before anything was reserved for it.
        /// </summary>
        private const int MinimumBufferCount = 1;
        /// <summary>
        /// Total instances a prefab may have while only non-important rents ask for more; important
        /// rents ignore this cap.
        /// </summary>
        private const int MaximumInstanceCountForNotImportant = 10;
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; the static methods check it to choose between
        /// pooling and plain Unity calls.
        /// </summary>
        private static GameObjectPool Pool;

        /// <summary>
        /// Inspector list of prefabs that get instances created up front in Awake.
        /// </summary>
        public GameObjectCacheElement[] m_cacheElements = new GameObjectCacheElement[0];
        private readonly Dictionary<int, SamePrefabPool> m_prefabPools = new Dictionary<int, SamePrefabPool>();
        /// <summary>
        /// Shared by every SamePrefabPool, which adds one entry per instance it creates; an object
        /// with no entry here is treated as not pooled.
        /// </summary>
        private readonly Dictionary<int, RentalStatus> m_rentalStatusTable = new Dictionary<int, RentalStatus>();
        /// <summary>
        /// Holds returns requested in the previous frame; LateUpdate empties it, then swaps it with
        /// the front stack.
        /// </summary>
        private Stack<GameObject> m_returnLineBack = new Stack<GameObject>();
        /// <summary>
        /// Collects returns requested since the last LateUpdate.
        /// </summary>
        private Stack<GameObject> m_returnLineFront = new Stack<GameObject>();

        private void Awake()
        {
            // Must be set before Caching so that later static calls find this pool.
            Pool = this;
            Caching();
        }

        private void OnDestroy()
        {
            // Only queued, unused instances are destroyed here; instances still rented are left in
            // the scene.
            ClearAll();
            m_returnLineBack.Clear();
            m_returnLineFront.Clear();
            // Static calls made after this point go to plain Object.Instantiate and
            // Object.Destroy.
            Pool = null;
        }

        private void Caching()
        {
            for (int i = 0; i < m_cacheElements.Length; ++i)
            {
                Reserve(m_cacheElements[i]);
            }
        }

        private void ClearAll()
        {
            // Destroys every prefab's unused instances, then empties both tables, so every rental
            // record is dropped as well.
            foreach (var prefabPool in m_prefabPools.Values)
            {
                prefabPool.Destroy();
            }
            m_prefabPools.Clear();
            m_rentalStatusTable.Clear();
        }

        /// <summary>
        /// When a pool exists, the rented instance is first reset to the prefab's transform, then
        /// moved to pos and rot. Rent can return null, for example when a non-important prefab has
        /// reached its cap, so the caller must check the result.
        /// </summary>
        public static GameObject Instantiate(GameObject prefab, Vector3 pos, Quaternion rot, bool isImportant = true)
        {
            GameObject instance;
            if (Pool == null)
            {
                instance = (GameObject)Object.Instantiate(prefab, pos, rot);
            }
            else
            {
                instance = Pool.Rent(prefab, isImportant);
                if (instance != null)
                {
                    instance.transform.position = pos;
                    instance.transform.rotation = rot;
                }
            }
            return instance;
        }

        /// <summary>
        /// Same as the other overload but leaves the position and rotation of the prefab's
        /// transform; it can also return null.
        /// </summary>
        public static GameObject Instantiate(GameObject prefab, bool isImportant = true)
        {
            GameObject instance;
            if (Pool == null)
                instance = Object.Instantiate<GameObject>(prefab);
            else
                instance = Pool.Rent(prefab, isImportant);
            return instance;
        }

        /// <summary>
        /// unlinkParent detaches the instance from its parent before it goes back. destroyNow
        /// returns it to its queue right away instead of on a later LateUpdate. Objects the pool
        /// did not create are destroyed.
        /// </summary>
        public static void Destroy(GameObject instance, bool unlinkParent = true, bool destroyNow = false)
        {
            if (Pool == null)
            {
                Object.Destroy(instance);
                return;
            }
            Pool.Return(instance, unlinkParent, destroyNow);
        }

        private void Reserve(GameObjectCacheElement element)
        {
            // A repeated prefab in m_cacheElements keeps only its first ReserveCount.
            int prefabID = element.Prefab.GetInstanceID();
            if (m_prefabPools.ContainsKey(prefabID))
                return;

            var prefabPool = new SamePrefabPool(m_rentalStatusTable, element.Prefab, element.ReserveCount);
            m_prefabPools.Add(prefabID, prefabPool);
        }

        /// <summary>
        /// Creates a one-instance pool the first time an unknown prefab is rented. A fresh or
        /// reused instance gets its HideScript objects reactivated and the prefab's position,
        /// rotation and scale.
        /// </summary>
        private GameObject Rent(GameObject prefab, bool isImportant)
        {
            if (prefab == null)
                return null;

            int prefabID = prefab.GetInstanceID();
            SamePrefabPool prefabPool;
            if (!m_prefabPools.TryGetValue(prefabID, out prefabPool))
            {
                prefabPool = new SamePrefabPool(m_rentalStatusTable, prefab, MinimumBufferCount);
                m_prefabPools.Add(prefabID, prefabPool);
            }

            GameObject instance = prefabPool.Rent(m_rentalStatusTable, isImportant);
            if (instance != null)
            {
                RestoreHide(instance);
                instance.transform.position = prefab.transform.position;
                instance.transform.rotation = prefab.transform.rotation;
                instance.transform.localScale = prefab.transform.localScale;
            }
            return instance;
        }

        /// <summary>
        /// Reactivates every object that carries a HideScript, including inactive ones, so a reused
        /// instance does not keep objects hidden from an earlier use.
        /// </summary>
        private static void RestoreHide(GameObject instance)
        {
            HideScript[] hideScripts = instance.GetComponentsInChildren<HideScript>(true);
            for (int i = 0; i < hideScripts.Length; ++i)
            {
                hideScripts[i].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Marks a rented instance RequestReturn and queues it. A second call for the same instance
        /// while it waits, or after it is back, only logs.
        /// </summary>
        private void Return(GameObject instance, bool unlinkParent, bool destroyNow)
        {
            if (instance == null)
                return;

            RentalStatus status;
            if (!GetRentalStatus(instance, out status))
                return;

            if (status.Current == RentalStatus.Flag.RequestReturn)
            {
                Util.EditorDebugModeLog(instance.name + " already request return");
                return;
            }

            if (status.Current == RentalStatus.Flag.Returned)
            {
                Util.EditorDebugModeLog(instance.name + " already returned");
                return;
            }

            status.Current = RentalStatus.Flag.RequestReturn;
            if (unlinkParent)
                instance.transform.parent = null;

            // Deferred instances stay active and in place until the later LateUpdate, where
            // ReturnImmidiate picks them up.
            if (destroyNow)
                ReturnImmidiate(instance);
            else
                m_returnLineFront.Push(instance);
        }

        private bool GetRentalStatus(GameObject instance, out RentalStatus status)
        {
            // Objects not created by this pool are destroyed outright, so callers can pass any
            // GameObject to Destroy.
            if (!m_rentalStatusTable.TryGetValue(instance.GetInstanceID(), out status))
            {
                Util.EditorDebugModeLog(string.Format("[{0}] is not in pool. Destroy immidiate", instance.name));
                Object.Destroy(instance);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finishes a return. Only an instance still marked RequestReturn is deactivated, queued
        /// for reuse and unlinked; a destroyed instance or a Rented one is skipped. name is used
        /// only in the log when the instance is already gone.
        /// </summary>
        private void ReturnImmidiate(GameObject instance, string name = null)
        {
            if (instance == null)
            {
                Util.EditorDebugModeLog(string.Format("[{0}] instance is deleted.", name));
                return;
            }

            RentalStatus status;
            if (!GetRentalStatus(instance, out status))
            {
                Util.EditorDebugModeLog(string.Format("[{0}] GetRentalStatus false, but someone rent.", instance.name));
                return;
            }

            if (status.Current == RentalStatus.Flag.Rented)
            {
                Util.EditorDebugModeLog(string.Format("[{0}] request return, but someone rent.", instance.name));
                return;
            }

            if (status.Current == RentalStatus.Flag.RequestReturn)
            {
                // The status changes before the queue push so that a second call for the same
                // instance lands in the already-returned branch.
                status.Current = RentalStatus.Flag.Returned;
                status.Pool.Return(instance);
                status.Unlink();
                Util.EditorDebugModeLog(string.Format("[{0}] is return now.", instance.name));
            }
            else
            {
                Util.EditorDebugModeLog(string.Format("[name:{0} id:{1}] already returned.", instance.name, instance.GetInstanceID()));
            }
        }

        /// <summary>
        /// Stacks swap after processing. An instance pushed during frame N moves to the back stack
        /// at the end of frame N and returns in the LateUpdate of frame N+1.
        /// </summary>
        private void LateUpdate()
        {
            if (m_returnLineBack.Count > 0)
            {
                foreach (var instance in m_returnLineBack)
                {
                    ReturnImmidiate(instance);
                }
                m_returnLineBack.Clear();
            }

            var temp = m_returnLineBack;
            m_returnLineBack = m_returnLineFront;
            m_returnLineFront = temp;
        }

        /// <summary>
        /// For pooled instances these four getters give the arrays cached in RentalStatus, found on
        /// the first request. Other objects are searched fresh each call. Both paths include
        /// inactive children.
        /// </summary>
        public static ParticleSystem[] GetParticlesInChildren(GameObject gameObject)
        {
            RentalStatus status;
            if (Pool == null || !Pool.m_rentalStatusTable.TryGetValue(gameObject.GetInstanceID(), out status))
                return gameObject.GetComponentsInChildren<ParticleSystem>(true);
            return status.Particles;
        }

        public static Renderer[] GetRenderersInChildren(GameObject gameObject)
        {
            RentalStatus status;
            if (Pool == null || !Pool.m_rentalStatusTable.TryGetValue(gameObject.GetInstanceID(), out status))
                return gameObject.GetComponentsInChildren<Renderer>(true);
            return status.Renderers;
        }

        public static TimerDestruct[] GetTimerDestructsInChildren(GameObject gameObject)
        {
            RentalStatus status;
            if (Pool == null || !Pool.m_rentalStatusTable.TryGetValue(gameObject.GetInstanceID(), out status))
                return gameObject.GetComponentsInChildren<TimerDestruct>(true);
            return status.TimeDestructs;
        }

        public static EffectAnimatorSpeedControl[] GetEffectAnimatorsInChildren(GameObject gameObject)
        {
            RentalStatus status;
            if (Pool == null || !Pool.m_rentalStatusTable.TryGetValue(gameObject.GetInstanceID(), out status))
                return gameObject.GetComponentsInChildren<EffectAnimatorSpeedControl>(true);
            return status.EffectAnimators;
        }

        /// <summary>
        /// Holds the unused instances of one prefab and creates more on demand; rented instances
        /// leave the queue and come back through Return.
        /// </summary>
        private class SamePrefabPool
        {
            private readonly GameObject m_prefab;
            /// <summary>
            /// Counts every instance created, rented or not; it is also appended to each new
            /// instance's name.
            /// </summary>
            private int m_instantiateCount;
            private readonly Queue<GameObject> m_unused = new Queue<GameObject>();

            public SamePrefabPool(Dictionary<int, RentalStatus> rentalStatusTable, GameObject prefab, int cachingCount)
            {
                m_prefab = prefab;
                // Reservation passes isImportant as true, so ReserveCount is never cut at the
                // non-important cap.
                CreateUnuseInstances(rentalStatusTable, cachingCount, true);
            }

            /// <summary>
            /// Creates instances, registers them as Returned, and queues them inactive. With
            /// isImportant false the loop stops once 10 instances exist in total.
            /// </summary>
            private void CreateUnuseInstances(Dictionary<int, RentalStatus> rentalStatusTable, int cachingCount, bool isImportant)
            {
                if (cachingCount == 0)
                    return;

                for (int i = 0; i < cachingCount; ++i)
                {
                    GameObject instance = CreateInstance(rentalStatusTable);
                    m_unused.Enqueue(instance);
                    InstanceActivate(instance, false);
                    if (MaxInstanceCountOver(isImportant))
                        break;
                }
                Util.EditorDebugModeLog(string.Format("[prefab:{0} id:{1}] instances for cache in pool. Total created count {2}",
                    m_prefab.name, m_prefab.GetInstanceID(), m_instantiateCount));
            }

            private bool MaxInstanceCountOver(bool isImportant)
            {
                // Example: a non-important rent with 10 instances already created and none unused
                // gets null back.
                return !isImportant && m_instantiateCount >= MaximumInstanceCountForNotImportant;
            }

            private GameObject CreateInstance(Dictionary<int, RentalStatus> rentalStatusTable)
            {
                GameObject instance = Object.Instantiate<GameObject>(m_prefab);
                // Appends the running count to Unity's clone name, for example "Spark(Clone)"
                // becomes "Spark(Clone)3".
                instance.name += m_instantiateCount;
                rentalStatusTable.Add(instance.GetInstanceID(), new RentalStatus(this, instance));
                m_instantiateCount++;
                return instance;
            }

            /// <summary>
            /// Takes from the queue in first-in, first-out order and creates one instance if the
            /// queue is empty. Returns null only when the non-important cap is reached.
            /// </summary>
            public GameObject Rent(Dictionary<int, RentalStatus> rentalStatusTable, bool isImportant)
            {
                if (m_unused.Count == 0)
                {
                    if (MaxInstanceCountOver(isImportant))
                    {
                        Util.EditorDebugModeLog(string.Format("[prefab:{0} id:{1}] Maximum Pool count is over. TotalCount : {2}",
                            m_prefab.name, m_prefab.GetInstanceID(), m_instantiateCount));
                        return null;
                    }
                    CreateUnuseInstances(rentalStatusTable, 1, isImportant);
                }

                GameObject instance = m_unused.Dequeue();
                // Unity's overloaded equality also treats a destroyed instance as null here.
                if (instance == null)
                    throw new System.Exception(string.Format("[prefab:{0} id:{1} instance is null. may be it's destroyed",
                        m_prefab.name, m_prefab.GetInstanceID()));

                InstanceActivate(instance, true);
                rentalStatusTable[instance.GetInstanceID()].Current = RentalStatus.Flag.Rented;
                return instance;
            }

            public void Return(GameObject instance)
            {
                // Parks the instance: inactive, hidden, unit scale, and far off along the x axis
                // (local to any parent that was kept).
                InstanceActivate(instance, false);
                instance.transform.localScale = Vector3.one;
                instance.transform.localPosition = new Vector3(1000000f, 0f, 0f);
                m_unused.Enqueue(instance);
            }

            /// <summary>
            /// Leaves the instances that are out on rent untouched and resets the created count to
            /// zero.
            /// </summary>
            public void Destroy()
            {
                foreach (var instance in m_unused)
                {
                    if (instance == null)
                        continue;
                    Object.Destroy(instance);
                }
                m_unused.Clear();
                m_instantiateCount = 0;
            }

            /// <summary>
            /// HideAndDontSave keeps parked instances out of the hierarchy view and out of saved
            /// scenes; renting clears the flags.
            /// </summary>
            public static void InstanceActivate(GameObject instance, bool enable)
            {
                instance.SetActive(enable);
                if (enable)
                    instance.hideFlags = HideFlags.None;
                else
                    instance.hideFlags = HideFlags.HideAndDontSave;
            }
        }

        /// <summary>
        /// Per-instance record shared by the rent and return paths. It holds the owning queue, the
        /// rental state, and component arrays that are searched only once.
        /// </summary>
        private class RentalStatus
        {
            /// <summary>
            /// Life cycle: Returned when created, Rented on Rent, RequestReturn on Destroy, and
            /// Returned again on the final return.
            /// </summary>
            public enum Flag
            {
                Returned = 0,
                RequestReturn = 1,
                Rented = 2,
            }

            public readonly SamePrefabPool Pool;
            private readonly GameObject m_instance;
            public Flag Current;
            private readonly AbstractEffectLinkScript[] m_linkScripts;
            private Renderer[] m_renderers;
            private ParticleSystem[] m_particles;
            private TimerDestruct[] m_timeDestructs;
            private EffectAnimatorSpeedControl[] m_effectAnimators;

            public RentalStatus(SamePrefabPool pool, GameObject instance)
            {
                Pool = pool;
                m_instance = instance;
                Current = Flag.Returned;
                // Collected right after instantiation and without inactive children. Only link
                // scripts on active objects at that moment are unlinked later.
                AbstractEffectLinkScript[] linkScripts = instance.GetComponentsInChildren<AbstractEffectLinkScript>();
                if (linkScripts != null && linkScripts.Length > 0)
                    m_linkScripts = linkScripts;
                else
                    m_linkScripts = null;
            }

            public void Unlink()
            {
                if (m_linkScripts == null)
                    return;

                for (int i = 0; i < m_linkScripts.Length; ++i)
                {
                    m_linkScripts[i].Unlink();
                }
            }

            /// <summary>
            /// Filled on first access and never refreshed, so children added to the instance later
            /// are not included; the three properties below work the same way.
            /// </summary>
            public Renderer[] Renderers
            {
                get
                {
                    if (m_renderers != null)
                        return m_renderers;
                    m_renderers = m_instance.GetComponentsInChildren<Renderer>(true);
                    return m_renderers;
                }
            }

            public ParticleSystem[] Particles
            {
                get
                {
                    if (m_particles != null)
                        return m_particles;
                    m_particles = m_instance.GetComponentsInChildren<ParticleSystem>(true);
                    return m_particles;
                }
            }

            public TimerDestruct[] TimeDestructs
            {
                get
                {
                    if (m_timeDestructs != null)
                        return m_timeDestructs;
                    m_timeDestructs = m_instance.GetComponentsInChildren<TimerDestruct>(true);
                    return m_timeDestructs;
                }
            }

            public EffectAnimatorSpeedControl[] EffectAnimators
            {
                get
                {
                    if (m_effectAnimators != null)
                        return m_effectAnimators;
                    m_effectAnimators = m_instance.GetComponentsInChildren<EffectAnimatorSpeedControl>(true);
                    return m_effectAnimators;
                }
            }
        }
    }

    /// <summary>
    /// One inspector entry, a prefab and how many instances of it to create when the pool wakes.
    /// </summary>
    [System.Serializable]
    public class GameObjectCacheElement
    {
        public GameObject Prefab;
        public int ReserveCount;
    }
}
