/*
 * Orbits a camera around a showcase creature using latitude and longitude angles plus a distance,
 * with optional field-of-view zoom in place of distance zoom. The constructor takes min, max,
 * speed and starting values. SetTarget must run before Update or LateUpdate do anything. Each
 * Update reads input (axes and mouse wheel in the editor or standalone, touches inside m_rect
 * elsewhere), then places and aims the camera. The aim height blends from a per-class head height
 * when zoomed in to a body-center height when zoomed out, and LateUpdate can turn the target's
 * neck to follow the longitude.
 */
using System;
using UnityEngine;

using Assets.Script.Engine;

using EquippedItem = ServerLibrary.Packets.InventoryItem;

namespace Assets.Script
{
    public class CameraMoveManager
    {
        private const float LONGITUDE_ROTATE_SPEED = 60f;
        private const float BOTTOM_HEIGHT = -4f;
        
        [Serializable]
        public struct InitValue
        {
            /// <summary>
            /// This overload sets ToCenterMax to the starting value, so the aim height reaches the
            /// center height already at the start zoom.
            /// </summary>
            public InitValue(float min, float max, float speed, float current)
            {
                Min = min;
                Max = max;
                Speed = speed;
                Current = current;
                ToCenterMax = Current;
            }

            public InitValue(float min, float max, float speed, float current, float toCenterMax)
            {
                Min = min;
                Max = max;
                Speed = speed;
                Current = current;
                ToCenterMax = toCenterMax;
            }

            public float Min;
            public float Max;

            public float Speed;

            public float Current;

            /// <summary>
            /// The zoom value, distance or FOV, at which the aim height has fully moved from head
            /// to center.
            /// </summary>
            public float ToCenterMax;
        }

        readonly Camera m_camera;
        readonly Vector3 m_offset;
        readonly Boolean m_verticalLock;
        Rect m_rect;

        float MIN_DISTANCE = 5f;
        float MAX_DISTANCE = 14f;
        float TOCENTER_MAX_DISTANCE = 14f;

        float LATITUDE_ROTATE_SPEED = 30f;
        float VERTICAL_MOVE_SPEED = 0.5f;
        float DISTANCE_SPEED = 5.0f;

        float MIN_LATITUDE = -35f;
        float MAX_LATITUDE = 35f;

        float MIN_VERTICAL_POS = -1.5f;
        float MAX_VERTICAL_POS = 0.3f;

        readonly float m_defaultDistance;
        readonly float m_defaultFov; 

        readonly Boolean m_rotateTargetNeck;

        float MIN_FOV = 5f;
        float MAX_FOV = 50f;
        float TOCENTER_MAX_FOV = 50f;
        
        float FOV_SPEED = 5.0f;

        /// <summary>
        /// Indexed by m_classID, so the class id must lie in 0..5 for these six-entry tables.
        /// </summary>
        readonly float[] m_heads = new [] {1.7f, 1.4f, 1.4f, 1.7f, 1.4f, 1.4f};
        readonly float[] m_centers = new [] {0.95f, 0.8f, 0.8f, 0.95f, 0.8f, 0.8f};

        CreatureScript m_target;

        int m_classID;
        float m_latitude = -3.0f;
        float m_longitude;
        float m_distance;
        /// <summary>
        /// Vertical pan added to the aim height; it is clamped to a range that narrows as the
        /// distance grows.
        /// </summary>
        float m_verticalPos;

        float m_fov;

        float m_verticalOffset;

        readonly bool m_fovControl;

        public CameraMoveManager(Camera camera, Vector3 offset, Boolean verticalLock, Rect rect, InitValue latitude, InitValue distance, InitValue fov, Boolean rotateTargetNeck, float verticalOffset = 0, Boolean fovControl = false)
        {
            m_camera = camera;
            m_offset = offset;

            m_verticalLock = verticalLock;
            m_rect = rect;
            
            MIN_LATITUDE = latitude.Min;
            MAX_LATITUDE = latitude.Max;
            LATITUDE_ROTATE_SPEED = latitude.Speed;
            m_latitude = latitude.Current;

            MIN_DISTANCE = distance.Min;
            MAX_DISTANCE = distance.Max;
            DISTANCE_SPEED = distance.Speed;
            // The starting distance and FOV are kept so SetTarget can restore them for each new
            // target.
            m_defaultDistance = m_distance = distance.Current;
            TOCENTER_MAX_DISTANCE = distance.ToCenterMax;

            MIN_FOV = fov.Min;
            MAX_FOV = fov.Max;
            FOV_SPEED = fov.Speed;
            m_defaultFov = m_fov = fov.Current;
            TOCENTER_MAX_FOV = fov.ToCenterMax;

            m_rotateTargetNeck = rotateTargetNeck;

            m_distance = m_defaultDistance;

            m_verticalOffset = verticalOffset;

            m_fovControl = fovControl;
        }

        /// <summary>
        /// The orbit starts from the target's own Y rotation; distance and FOV are reset, but
        /// latitude and vertical pan carry over.
        /// </summary>
        public void SetTarget(CreatureScript target, int classID)
        {
            m_target = target;
            m_classID = classID;
            m_longitude = target.RotationY;

            m_distance = m_defaultDistance;
            m_fov = m_defaultFov;
        }

        public void SetTargetEquipItems(EquippedItem[] equipItems, Boolean invisibleHelmet, Boolean invisibleCloak, Boolean invisibleCostumeWeapon, Boolean invisibleCostumeArmor, Boolean invisibleCostumeUnderwear, Boolean invisiblePet)
        {
            // Unequipping first means only the given set stays visible; the layer is set after
            // equipping and after InitPet, so newly attached objects are on the ShowWindowCreature
            // layer too.
            m_target.UnEquipAllItems();
            m_target.EquipItems(equipItems, LoadPolicy.AsyncAsset, invisibleHelmet, invisibleCloak, invisibleCostumeWeapon, invisibleCostumeArmor, invisibleCostumeUnderwear, invisiblePet, false);

            InitPet();
            Util.SetLayerRecursively(m_target.gameObject, LayerMask.NameToLayer("ShowWindowCreature"));
        }

        public void SetTargetEquipItem(EquippedItem equipedItem, Boolean invisible)
        {
            m_target.EquipItem(equipedItem, LoadPolicy.AsyncAsset, invisible, true);
            Util.SetLayerRecursively(m_target.gameObject, LayerMask.NameToLayer("ShowWindowCreature"));
        }

        public void SetTargetUnEquipItem(EquipIndex index)
        {
            m_target.UnEquipItem(index);
            Util.SetLayerRecursively(m_target.gameObject, LayerMask.NameToLayer("ShowWindowCreature"));
        }

        public void InvisibleEquip(EquippedItem equipedItem, Boolean invisibleCloak)
        {
            m_target.InvisibleEquip(equipedItem, invisibleCloak, true);
            Util.SetLayerRecursively(m_target.gameObject, LayerMask.NameToLayer("ShowWindowCreature"));
        }
        

        public void Update()
        {
            if (Util.IsNull(m_target)) 
            {
                return;   
            }

            if (m_camera == null)
            {
                return;
            }

            ProcessControl();
            
            // Offset from the aim point to the camera, taken from the current angles and distance.
            Vector3 camToTarget = CameraScript.GetOffset(m_latitude, m_longitude, m_distance);

            //무조건 센터로 잡히도록 수정
		    float lerp;
			if(m_fovControl)
             {
                 // Only the lower bound is clamped here, while Mathf.Lerp clamps above 1. With MIN
                 // 5 and TOCENTER 50, an FOV of 27.5 gives 0.5; in distance mode MIN 5, TOCENTER
                 // 14 and distance 9.5 also give 0.5, so class 0 aims at Lerp(1.7, 0.95, 0.5) =
                 // 1.325 above the target.
                 lerp = Mathf.Max((m_fov - MIN_FOV) / (TOCENTER_MAX_FOV - MIN_FOV), 0.0f);
             }
             else
            {
                lerp = Mathf.Max((m_distance - MIN_DISTANCE) / (TOCENTER_MAX_DISTANCE - MIN_DISTANCE), 0.0f);
             }

            //센터를 맞출 오브젝트의 제일 앞을 불꽃피는 지점 0.8f
            //센터를 맞출 오브젝트의 제일뒤까지 최대치 1.7f
            var camCenterY = (Mathf.Lerp(m_heads[m_classID],m_centers[m_classID],lerp) + m_verticalOffset) + m_verticalPos;
 			Vector3 tgt = m_target.Position + new Vector3(0, camCenterY, 0);
                                         
             // 캠 포지션은 너무 내려가지 못하도록 보정
             Vector3 expectedCamPosition = tgt + camToTarget;
             // Keeps the camera from going below BOTTOM_HEIGHT: the latitude is solved from the
             // arcsine of (aim height minus floor) over the distance. For example, aim y 1 and
             // distance 10 give asin(0.5) = 30 degrees, so the latitude becomes -30. The new
             // latitude is stored and carries into later frames.
             if (expectedCamPosition.y < BOTTOM_HEIGHT)
             {
                 float camPositionDiff = tgt.y - BOTTOM_HEIGHT;
 
                 float latitude = Mathf.Rad2Deg * -Mathf.Asin(camPositionDiff / m_distance);
                 m_latitude = latitude;
                 
                 camToTarget = CameraScript.GetOffset(m_latitude, m_longitude, m_distance);
             }
                 
            Vector3 camPos = tgt + camToTarget;       

			m_camera.transform.position = camPos;
            // Looking along -camToTarget points the camera straight at the aim point before the
            // screen-space shift below.
            m_camera.transform.rotation = Quaternion.LookRotation(-camToTarget);

			m_camera.fieldOfView = m_fov;

            // m_offset is scaled by distance and rotated into camera space, so it moves the camera
            // sideways or up relative to the view and grows with zoom; the rotation is left as it
            // is, so the target appears off-center.
            Vector3 offset = m_offset * m_distance;
            Vector3 camOffset = m_camera.transform.rotation * offset;

            m_camera.transform.position += camOffset;
        }

        public void LateUpdate()
        {
            if (Util.IsNull(m_target))
            {
                return;
            }
            if (!m_rotateTargetNeck)
            {
                return;   
            }
            // Neck turning runs in LateUpdate so it comes after the frame's Update work, including
            // ProcessControl's change to the longitude.
            m_target.RotateNeck(m_longitude);       
        }

        private void ProcessControl()
        {
            if (Util.IsEditor || Util.IsStandalone)
            {
                MoveByAxis();
            }
            else // android  & IOS
            {
                MoveBYTouch();
            }
        }

        private void MoveByAxis()
        {
            float x = Input.GetAxis("Horizontal");
            float y = Input.GetAxis("Vertical");

            float scroll = Input.GetAxis("Mouse ScrollWheel");

            // The axes are scaled by 7 and the wheel by 70 before Move applies DeltaTime and
            // speed; a full right axis turns the longitude by 7 × dt × 60 degrees.
            Move(x * 7, y * 7, scroll * 70);
        }

        private void MoveBYTouch()
        {
			if (Input.touchCount == 1) //회전
			{
                Touch touchDelta = Input.GetTouch(0);

                // Touches outside m_rect are ignored, so drags elsewhere on screen don't move this
                // camera.
                if (!m_rect.Contains(touchDelta.position))
                {
                    return;
                }

				if(touchDelta.phase == TouchPhase.Moved)
				{
					Vector2 touchDeltaPosition = touchDelta.deltaPosition;	
					Move(touchDeltaPosition.x, touchDeltaPosition.y, 0);
				}
			}
			else if (Input.touchCount == 2) //확대 축소
			{
			    var t0 = Input.GetTouch(0);
			    if (!m_rect.Contains(t0.position))
			    {
			        return;
			    }

                var t1 = Input.GetTouch(1);
			    if (!m_rect.Contains(t1.position))
			    {
			        return;
			    }

                // Last frame's finger positions are rebuilt by subtracting each delta. Scroll is
                // positive when the fingers move closer, which increases distance or FOV, so
                // pinching in zooms out.
                var a = t0.position - t0.deltaPosition;
                var b = t1.position - t1.deltaPosition;
                var previousDistance = (a - b).magnitude;
                var now = (t0.position - t1.position).magnitude;
                var scroll = (previousDistance - now);

                Move(0, 0, scroll);
            }
		}
		
		private void Move(float x, float y, float scroll)
		{
            // A dead zone of 0.01 ignores tiny axis noise and drift.
            if (Math.Abs(x) > 0.01f)
            {
                m_longitude += x * Engine.Engine.Instance.DeltaTime * LONGITUDE_ROTATE_SPEED;
                // DeltaAngle(0, x) wraps the longitude into the -180 to 180 range so it can't grow
                // without bound.
                m_longitude = Mathf.DeltaAngle(0, m_longitude);
            }

            if (Math.Abs(y) > 0.01f)
            {
                if (!m_verticalLock)
                {
                     // Input drives only the vertical pan, never the latitude, and an upward input
                     // lowers the pan.
                     m_verticalPos -= y * Engine.Engine.Instance.DeltaTime * VERTICAL_MOVE_SPEED;

                    // The pan range shrinks as the camera moves back. With distance 10 and
                    // MIN_DISTANCE 5 the bounds are 0.3 × 0.5 = 0.15 and -1.5 × 0.5 = -0.75.
                    float maxPos = MAX_VERTICAL_POS*(MIN_DISTANCE/m_distance);   
                    float minPos = MIN_VERTICAL_POS*(MIN_DISTANCE/m_distance);     

                    if (m_verticalPos >= maxPos) m_verticalPos = maxPos;
                    if (m_verticalPos <= minPos) m_verticalPos = minPos;
                }
            }

            if (m_fovControl)
            {
                if (Math.Abs(scroll) > 0.01)
                {
                    // In FOV mode the wheel or pinch changes only the field of view, clamped to
                    // MIN_FOV..MAX_FOV; the distance stays at its default.
                    m_fov += scroll * Engine.Engine.Instance.DeltaTime * FOV_SPEED;
                    if (m_fov >= MAX_FOV) m_fov = MAX_FOV;
                    if (m_fov <= MIN_FOV) m_fov = MIN_FOV;
                }
            }
            else
            {
                if (Math.Abs(scroll) > 0.01)
                {
                    m_distance += scroll * Engine.Engine.Instance.DeltaTime * DISTANCE_SPEED;
                    if (m_distance >= MAX_DISTANCE) m_distance = MAX_DISTANCE;
                    if (m_distance <= MIN_DISTANCE) m_distance = MIN_DISTANCE;

                    // The pan is re-clamped after a distance change because its bounds depend on
                    // the distance.
                    float maxPos = MAX_VERTICAL_POS*(MIN_DISTANCE/m_distance);   
                    float minPos = MIN_VERTICAL_POS*(MIN_DISTANCE/m_distance);     
                     
                    if (m_verticalPos >= maxPos) m_verticalPos = maxPos;
                    if (m_verticalPos <= minPos) m_verticalPos = minPos;
                }
            }
		}

		/// <summary>
		/// Takes the pet out of in-game mode and places it at a constant world position, yaw and
		/// scale for the showcase; nothing happens when the target has no pet.
		/// </summary>
		public void InitPet()
		{
			//펫 y값 보정
			var pet = m_target.GetPetTransform();
			if(pet != null)
			{
                m_target.SetPetInGameMode(false);

				pet.position = new Vector3(1124.3f, 1007.012f, 986.8f);			
				pet.localRotation = Quaternion.Euler(0,-162,0);
				pet.localScale = new Vector3(1.1f,1.1f,1.1f);			
			}
		}
	}
}
