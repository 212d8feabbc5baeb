using System;

namespace Assets.Script.Engine
{
	/// <summary>
	/// Marks a deal setting with the deal types it applies to, or, when include is false, the
	/// types it does not apply to.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class ApplyingDealTypeAttribute : Attribute
	{
		public ApplyingDealTypeAttribute(params DealDefineScript.DealType[] dealTypes)
			: this(true, dealTypes)
		{
		}

		public ApplyingDealTypeAttribute(bool include, params DealDefineScript.DealType[] dealTypes)
		{
			Include = include;
			DealTypes = dealTypes;
		}

		public bool Include { get; private set; }

		public DealDefineScript.DealType[] DealTypes { get; private set; }

		public bool AppliesTo(DealDefineScript.DealType dealType)
		{
			return (Array.IndexOf(DealTypes, dealType) >= 0) == Include;
		}
	}
}
