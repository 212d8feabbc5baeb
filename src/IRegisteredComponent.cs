/*
 * Declares a single call that reports a component's registered base class Type.
 */
using System;

public interface IRegisteredComponent
{
	Type GetRegisteredComponentBaseClassType();
}
