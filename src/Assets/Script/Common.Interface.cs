using UnityEngine;
using Assets.Script.Engine;
using Assets.Script.Engine.Effect;

namespace Assets.Script
{
    /// <summary>
    /// 마우스, 키보드 입력 이벤트
    /// </summary>
    public interface IColliderPicker
    {
        /// <summary>
        /// Each picker reports a TouchEvent, a screen position and a Ray for that position.
        /// </summary>
        TouchEvent GetTouchEvent();     /// 어떤 입력 이벤트를 체크할 것인가?
        Vector3 GetScreenPos();         /// 터치한 모니터 위치
        Ray GetRay();                   /// 모니터 좌표에 대한 Ray
        /// <summary>
        /// maskLayers is params, so an empty call passes an empty array; the returned collider may
        /// be null when nothing is hit.
        /// </summary>
        Collider GetDownTouchCollider(params string[] maskLayers);  /// 마우스 버튼을 눌렀을 때
        Collider GetPressedTouchCollider(params string[] maskLayers); /// 마우스 버튼이 눌려진 상태
        Collider GetUpTouchCollider(params string[] maskLayers);  /// 마우스 버튼을 땠을 때
        Collider GetClickTouchCollider(params string[] maskLayers);   /// 마우스 버튼을 클릭했을 때
    }
}   //	namespace Assets.Script
