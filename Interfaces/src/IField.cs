namespace Interfaces
{
	/// <summary>
	/// A single field of a tuple, holding a value, an XmlNode or a document.
	/// </summary>
	public interface IField
	{
		object FieldValue { get; }
	}
}
