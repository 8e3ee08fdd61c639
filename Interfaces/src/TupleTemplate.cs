namespace Interfaces
{
	/// <summary>
	/// Formal tuple of a template: stands for any nested tuple at its place.
	/// </summary>
	public class TupleTemplate
	{
	}
}
