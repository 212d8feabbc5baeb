namespace Assets.Script.Cripto
{
	/// <summary>What the secure memory caught: a protected value changed (MEMORY_RW) or a read-only object altered (MEMORY_RO).</summary>
	public enum EHackType
	{
		MEMORY_RW,
		MEMORY_RO,
	}
}
