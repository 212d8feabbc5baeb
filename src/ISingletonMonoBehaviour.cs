/// <summary>
/// Internal by default, it exposes one flag telling whether the object is the singleton.
/// </summary>
interface ISingletonMonoBehaviour
{
	bool isSingletonObject { get; }
}
