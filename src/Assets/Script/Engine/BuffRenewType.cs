/*
 * Names five buff renew types, Add as 0 through Half as 4.
 */
using System;

namespace Assets.Script.Engine
{
	public enum BuffRenewType
	{
		Add,
		GreaterEqual,
		PlusOne,
		MinusOne,
		Half
	}
}
