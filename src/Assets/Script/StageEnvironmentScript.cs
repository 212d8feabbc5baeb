/*
 * Sets up a stage's look when its object wakes, in play mode and, through ExecuteInEditMode, in
 * the editor. It hands its StageEnvironment to the engine, writes creature rim-light values to
 * global shader properties, reloads the decal meshes and spawns copies of the weather and skybox
 * prefabs. Each LateUpdate moves both copies to the engine camera, turns the weather with the
 * camera's yaw and follows the engine's hide-weather flag. The weather copy is destroyed on
 * disable and the skybox copy on destroy.
 */
using UnityEngine;
using Assets.Script.Common.DecalMesh;

namespace Assets.Script
{
    [ExecuteInEditMode]
    public class StageEnvironmentScript : MonoBehaviour
    {
        /// <summary>
        /// Written with Shader.SetGlobal*, so any shader property with the same name receives the
        /// value.
        /// </summary>
        private const string CreaturRimLightColorContext = "CreatureRimLightColor";
        private const string CreatureRimLightParameterContext = "CreatureRimLightParameter";
        private const string CreatureRimLightDirectionContext = "CreatureRimLightDirection";

        public GameObject m_characterLight = null;

        public TextAsset m_decalMeshFile = null;

        public GameObject weatherConditionPref;
        GameObject m_weather = null;

        public GameObject skyBoxPrefab = null;
        GameObject m_skyBox = null;

        public StageEnvironment m_stageEnvironment = new StageEnvironment();
        public bool m_rotateWeather = true;
        bool m_hideWeather = false;

        void Awake()
        {
            tag = "StageEnv";

            // The engine receives the environment only in play mode.
            if( !Util.IsEditMode && Engine.Engine.Instance != null )
                Engine.Engine.Instance.StageEnvironment = m_stageEnvironment;

            SetCreatureRimLightVariableToShader();

            InitDecalMesh();
            InitWeatherCondition();
            InitSkybox();
        }

        void OnDisable()
        {
            if (m_weather != null)
            {            
                // Edit mode uses DestroyImmediate because Unity does not allow Destroy there.
                if (Util.IsEditMode)
                    GameObject.DestroyImmediate(m_weather);
                else
                    GameObject.Destroy(m_weather);
                m_weather = null;
            }
        }

        void OnDestroy()
        {
            if (m_skyBox != null)
            {
                if (Util.IsEditMode)
                    GameObject.DestroyImmediate(m_skyBox);
                else
                    GameObject.Destroy(m_skyBox);
                m_skyBox = null;
            }
        }

        void LateUpdate()
        {
            if (Engine.Engine.Instance == null || Util.IsNull(Engine.Engine.Instance.Camera))
                return;

            if (m_weather != null)
            {
                // SetActive runs only when the engine flag changes, so a state set through
                // EnableWeather lasts until the flag next changes.
                if (m_hideWeather != Engine.Engine.Instance.HideWeatherEffect)
                {
                    m_hideWeather = Engine.Engine.Instance.HideWeatherEffect;
                    m_weather.SetActive(!m_hideWeather);
                }
                
                // Both copies sit at the camera position, keeping them centred on the view.
                m_weather.transform.position = Engine.Engine.Instance.Camera.Position;
                if (m_rotateWeather)
                    m_weather.transform.eulerAngles = new Vector3(0, Engine.Engine.Instance.Camera.Rotation.eulerAngles.y, 0);
            }            

            if (m_skyBox != null)
                m_skyBox.transform.position = Engine.Engine.Instance.Camera.Position;
        }

        public void EnableWeather(bool enable)
        {
            if(m_weather != null)
                m_weather.SetActive(enable);
        }

        void InitDecalMesh()
        {
            // Cleared even without a file, so a stage with none keeps no decals from before.
            DecalMeshManager.Clear();

            if (m_decalMeshFile != null)
                DecalMeshManager.Load(m_decalMeshFile);
        }

        void InitWeatherCondition()
        {
            if (weatherConditionPref != null)
            {
                m_weather = Instantiate(weatherConditionPref) as GameObject;
            }
        }

        void InitSkybox()
        {
            if (skyBoxPrefab != null)
            {
                m_skyBox = Instantiate(skyBoxPrefab) as GameObject;
            }
        }

        void SetCreatureRimLightVariableToShader()
        {
            Shader.SetGlobalColor(CreaturRimLightColorContext, m_stageEnvironment.CreatureRimLightColor);

            // Packs 1/range and 1 − 1/range into x and y and intensity into z; range 4 gives
            // (0.25, 0.75, intensity, 0). A range of 0 gives infinity under float division rather
            // than an exception.
            var rangeMin = 1f / m_stageEnvironment.CreatureRimLightRange;
            var rangeMax = 1f - rangeMin;
            var intensity = m_stageEnvironment.CreatureRimLightIntensity;
            var parameterVec = new Vector4(rangeMin, rangeMax, intensity, 0);

            Shader.SetGlobalVector(CreatureRimLightParameterContext, parameterVec);
            // Normalized before upload, so the length set in the inspector does not matter.
            var normalizeDirection = Vector3.Normalize(m_stageEnvironment.CreatureRimLightDirection);
            Shader.SetGlobalVector(CreatureRimLightDirectionContext, normalizeDirection);
        }
    }
}
