/*
 * Keeps one shared instance that owns the random generators and an inner stack of registered
 * read-only objects. Registration, removal, safety queries and hash checks are all passed on to
 * that stack. CheckHack counts its calls so that the costlier read-only pass runs only once per
 * interval. When a hack is found, the flags are set, the illegal-play scene can be loaded, and
 * memory hacks are reported to the game server at most once every five seconds.
 */
using System;

namespace Assets.Script.Cripto
{
    /// <summary>
    /// This class is a lazily created singleton for cflSecurememory
    /// </summary>
    public class cflSecureMem : IObfuscatorInclude
    {
        public static FLRandom StaticRandom = new FLRandom();

        /// <summary>
        /// Static, but filled only by the private constructor, so PickRandAtPool returns zero for
        /// every index until Instance has been read once.
        /// </summary>
        private static uint [] randPool = new uint[256];
        /// <summary>
        /// A byte index covers all 256 slots exactly, so no index can fall outside the pool.
        /// </summary>
        public static uint PickRandAtPool(byte v)
        {
            return randPool[v];
        }

        /// <summary>
        /// This is singleton object. It is created when first referenced 
        /// and there is no statical explict creator.
        /// </summary>
        private cflSecureMem()
        {
            HackDetected = false;
            Notified = false;

            //initial random pool
            for (int i = 0; i < randPool.Length; i++)
            {
                randPool[i] = StaticRandom.Next();
            }

            m_rand = new FLRandom();
            // The cast keeps only the low 32 bits of the tick count as the seed.
            m_rand.Srand((uint)DateTime.Now.Ticks);
            // With this default, the read-only check runs on one of every 3600 calls to CheckHack.
            m_roTickInterval = 3600;
            m_curRoTick = 0;

            // The inner stack is given the same generator that KeyNew draws from.
            m_secStack = new cflSecureMem_inner(m_rand);
        }

        private static cflSecureMem _Instance = null;

        /// <summary>
        /// the public accessor to instance variable.
        /// </summary>
        public static cflSecureMem Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new cflSecureMem();
                }
                return _Instance;
            }
        }

        private cflSecureMem_inner m_secStack;
        private bool m_enabled = true;
        private FLRandom m_rand;

        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        //알려진 해킹 툴에 대한 체크와 에뮬레이션 체크 모두 포함하여 체크
        public bool HackDetected { get; set; }

        //헉킹에 대하여 사용자에게 경고창을 띄우는등 확실한 경고를 했는지 여부 체크
        public bool Notified { get; set; }

        internal FLRandom Random
        {
            get { return m_rand; }
        }

        /// <summary>
        /// Each read advances the generator, so two reads give different keys.
        /// </summary>
        internal uint KeyNew
        {
            get { return m_rand.Next(); }
        }

        private int m_roTickInterval;
        private int m_curRoTick;

        public int RoCheckTickInterval { get { return m_roTickInterval; } set { m_roTickInterval = value; } }

        /// <summary>
        /// Only the inner stack is disposed; the instance, its flags and the random pool stay as
        /// they are.
        /// </summary>
        public void Clear()
        {
            m_secStack.Dispose();
        }

        public int CheckHack()
        {
            // Returns 0 when disabled, so callers treat it as no hack and the tick counter does
            // not advance.
            if (!m_enabled)
                return 0;

            // The counter is incremented first: with an interval of 3600, calls 1 to 3599 pass
            // false and call 3600 passes true, then the count restarts. An interval of 1 or less
            // makes every call pass true.
            bool check_ro = (++m_curRoTick >= m_roTickInterval);
            if (check_ro)
                m_curRoTick = 0;

            int ret = m_secStack.CheckHack(check_ro);

            return ret;
        }

        public void IfHackAppQuit()
        {
            if (CheckHack() != 0)
            {
                HackDetected = true;

                // The scene is loaded only if it is not already open, so repeated detections do
                // not reload it.
                if (UnityEngine.Application.loadedLevelName.Equals("IllegalPlayScene") == false)
                    UnityEngine.Application.LoadLevel("IllegalPlayScene");
            }
        }

        // Secure Memory에서 검출됐는지에 대한 체크는 반드시 위의 CheckHack함수를 통해 이루어지므로
        // ServerLibrary.Packet.AbusingAlarmRequestPacket의 HACK_TYPE에 대한 체크는 따로 하지 않아도 됨.
        private int GetAbusingType(EHackType ht)
        {
            // Only the two memory types map to 0, and only 0 leads OnHacked to send a report;
            // every other type gives -1.
            switch (ht)
            {
                case EHackType.MEMORY_RW:
                case EHackType.MEMORY_RO:
                    return 0;

                default :
                    return -1;
            }
        }

        /// <summary>
        /// Holds DateTime ticks of the last report, at 100 ns each; zero lets the first report
        /// through.
        /// </summary>
        long lastSent = 0;
        public void OnHacked(EHackType ht)
        {
            HackDetected = true;
            m_secStack.OnHacked(ht);

            int nType = GetAbusingType(ht);
            if (nType == 0)
            {
                // 50,000,000 ticks of 100 ns equal 5 seconds.
                if ((DateTime.Now.Ticks - lastSent) > 50000000L)            // 5초 제한
                {
                    ServerLibrary.Packets.AbusingAlarmRequestPacket packetRequest = new ServerLibrary.Packets.AbusingAlarmRequestPacket();
                    // nType is always 0 here, so the packet carries the enum member whose value is
                    // 0.
                    packetRequest.AbusingType = (ServerLibrary.Packets.AbusingAlarmRequestPacket.ABUSING_TYPE)nType;

                    var packet = new PacketBoomerangForGameServer<ServerLibrary.Packets.AbusingAlarmRequestPacket, ServerLibrary.Packets.AbusingAlarmConfirmPacket>(packetRequest);
                    // The request runs as a coroutine on the shared behaviour, and its two
                    // callbacks only write log lines.
                    Assets.Script.Engine.StaticMonoBehaviour.Instance.StartCoroutine(packet.Go(Assets.Script.Engine.StaticMonoBehaviour.Instance,
                        delegate(ServerLibrary.Packets.AbusingAlarmConfirmPacket confirm)
                        {
                            Util.DevLog("OnHacked reporting is success");
                        },
                        false,
                        delegate(PacketBoomerangResult result)
                        {
                            Util.DevLogFormat("OnHacked reporting is fail: {0}", result);
                        },
                        false
                    ));
                    // The timestamp is taken when the request is started, not when it succeeds, so
                    // a failed report still blocks resending for five seconds.
                    lastSent = DateTime.Now.Ticks;
                }
            }
        }

        /*
         * Secure memory have to register fo to inner stack
         * Read only object will be checked it's hash value
         * by calling CheckRoObj (auto-check = once, manual-check = forever)
         */
        public int RegisterRo(IFLSCustom fo, bool isAuto = false)
        {
            // Always returns 0, whatever the stack does.
            m_secStack.RegisterRo(fo, isAuto);
            return 0;
        }

        public void UnregisterRo(IFLSCustom fo)
        {
            m_secStack.UnregisterRo(fo);
        }

        public void UnregisterRo(IFLSCustom fo, int with_key)
        {
            m_secStack.UnregisterRo(fo);
        }

        public bool IsHackSafe(IFLSCustom fo)
        {
            return m_secStack.IsHackSafe(fo);
        }

        public bool IsHackSafe(IFLSCustom fo, int with_key)
        {
            return m_secStack.IsHackSafe(fo);
        }
    }
}
