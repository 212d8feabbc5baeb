using System;

/// <summary>
/// Marks a setting that applies only while another field of the same object has a given value
/// (the inspector shows it only then).
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class WhenAttribute : Attribute
{
	public WhenAttribute(string fieldName, object value)
	{
		FieldName = fieldName;
		Value = value;
	}

	public string FieldName { get; private set; }

	public object Value { get; private set; }
}
