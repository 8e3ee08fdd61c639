namespace Interfaces
{
	/// <summary>
	/// Formal field of a template: stands for any field at its place.
	/// </summary>
	public class FieldTemplate
	{
	}
}
