using System;
using System.Xml;
using Interfaces;
namespace MatchingRelations {
	/// <summary>
	/// Does matching on an XML document using XPath 
	/// </summary>
	[Serializable]
	public class XPathMatch : IXMLMatchable {
		
		/// <summary>
		/// Holds the xpath expression for matching
		/// </summary>
		private string xpathExpression = "";

		/// <summary>
		/// Creates a new instance using the given XPathExpression
		/// </summary>
		/// <param name="xpathExpression">XPath expression.</param>
		public XPathMatch(string xpathExpression) {
			this.xpathExpression = xpathExpression;
		}
		#region IXMLMatchable implementation
		
		/// <summary>
		/// The expression is compiled on every call. It matches when at least one node is selected,
		/// whatever that node's value.
		/// </summary>
		public bool matches(XmlDocument xmldoc) {
			XmlNodeList list = xmldoc.SelectNodes(xpathExpression);
			return list.Count > 0;
		}
		
		#endregion
	}
}
