namespace Assets.Script.Cripto
{
	/// <summary>A read-only object the secure memory watches: its check hash must not change while registered.</summary>
	public interface IFLSCustom
	{
		uint GetCheckHash();
	}
}
