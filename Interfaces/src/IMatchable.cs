namespace Interfaces
{
	/// <summary>
	/// Decides whether the value of a tuple field matches a template field.
	/// </summary>
	public interface IMatchable
	{
		bool matches(object o);
	}
}
