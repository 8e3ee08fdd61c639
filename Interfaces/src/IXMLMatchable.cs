using System.Xml;

namespace Interfaces
{
	/// <summary>
	/// Decides whether the XML document of a tuple field matches a template field.
	/// </summary>
	public interface IXMLMatchable
	{
		bool matches(XmlDocument xmldoc);
	}
}
