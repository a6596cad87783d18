/// <summary>
/// Contract for setting a named integer variable on an implementer.
/// </summary>
public interface IEditorTemplate
{
	void SetVariable(string variableName, int value);
}
