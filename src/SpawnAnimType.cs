/// <summary>
/// Gapped values: spawn through spawn4 take 0 to 4, run is 20, walk 21, stand 30, AlreadyStand 100
/// and UserDefine 200.
/// </summary>
public enum SpawnAnimType
{
	spawn = 0,
	spawn1,
	spawn2,
	spawn3,
	spawn4,
	run = 20,
	walk,
	stand = 30,
	AlreadyStand = 100,
	UserDefine = 200,
}
