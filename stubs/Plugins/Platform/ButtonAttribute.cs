// Stand-in for the editor attribute [Button(method, label)] that puts a button calling a method in
// the inspector. There is no editor here; the attribute only keeps what it was given.
using System;

[AttributeUsage(AttributeTargets.Field)]
public class ButtonAttribute : Attribute
{
	public ButtonAttribute(string function, string label)
	{
		Function = function;
		Label = label;
	}

	public string Function { get; private set; }
	public string Label { get; private set; }
}
