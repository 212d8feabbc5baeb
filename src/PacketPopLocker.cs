/// <summary>
/// 팝같은 패킷을 비동기간에 수신하면 이벤트 큐에서 순서에 문제가 생겨 처리를 할 수 없으므로
/// 이를 방지하기 위해 잠합니다.
/// 잠긴 상태일때 패킷이 도착하면 패킷 미리보내주는 곳에서 다시 큐에 쌓고 잠금이 풀렸을 때 이벤트를 실행하도록 합니다.
/// </summary>
public class PacketPopLocker
{
    /// <summary>
    /// A plain public flag that the network code reads and writes. Nothing here synchronizes it.
    /// </summary>
    public bool Locked = false;
}
