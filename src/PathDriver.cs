using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// Moves an agent to its path destination at its speed: Moving while on the way, TurningPoint
/// on the frame it has to change direction (so the owner can tell the others), Arrived at the
/// end.
/// </summary>
public class PathDriver
{
	private const float ArriveDistance = 0.1f;
	private const float TurnAngle = 5f;

	private readonly IPathAgent m_agent;
	private float m_rotationY;

	public PathDriver(IPathAgent agent)
	{
		m_agent = agent;
		m_rotationY = YawTo(agent.Position, agent.PathDestination, 0f);
	}

	private static float YawTo(Vector3 from, Vector3 to, float fallback)
	{
		Vector3 direction = to - from;
		direction.y = 0f;
		return direction.sqrMagnitude < 0.0001f ? fallback : Quaternion.LookRotation(direction).eulerAngles.y;
	}

	public float GetRotationY()
	{
		return m_rotationY;
	}

	public PathDriverState Update()
	{
		Vector3 position = m_agent.Position;
		Vector3 destination = m_agent.PathDestination;
		Vector3 toDestination = destination - position;
		toDestination.y = 0f;
		float step = m_agent.PathMoveSpeed * Engine.Instance.DeltaTime;
		if (toDestination.magnitude <= Mathf.Max(step, ArriveDistance))
		{
			m_agent.Position = new Vector3(destination.x, position.y, destination.z);
			return PathDriverState.Arrived;
		}
		float yaw = YawTo(position, destination, m_rotationY);
		bool turned = Mathf.Abs(Mathf.DeltaAngle(yaw, m_rotationY)) > TurnAngle;
		m_rotationY = yaw;
		m_agent.Position = position + toDestination.normalized * step;
		return turned ? PathDriverState.TurningPoint : PathDriverState.Moving;
	}
}
