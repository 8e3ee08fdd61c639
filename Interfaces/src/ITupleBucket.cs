namespace Interfaces
{
	/// <summary>
	/// A container that holds the tuples of one named tuple space.
	/// </summary>
	public interface ITupleBucket
	{
	}
}
