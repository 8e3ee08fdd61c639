namespace Interfaces
{
	/// <summary>
	/// A tuple of the tuple space; further tuples can be nested into it.
	/// </summary>
	public interface ITuple
	{
		void add(ITuple t);
	}
}
