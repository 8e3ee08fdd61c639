/*
 * Turns tuples into bucket XML and preselects stored Tuple elements whose tuplecount and
 * fieldcount attributes equal a given tuple's, using XPath.
 */
namespace XMLTupleSpaceShared
{
	using System;
	using System.Xml;
	using Interfaces;
	using Helpers;

	/// <summary>
	/// Offers basic methods to create XmlElement nodes, from tuple objects.
	/// </summary>
	public class XMLTupleHandler : System.MarshalByRefObject
	{
		
		public static XmlNode addToDocument(ExtendedXmlDocument xmldoc, ITuple t)
		{
			return XMLTupleHelper.convertToXML(xmldoc, t);
		
		}

		public static XmlNodeList findTuples(ExtendedXmlDocument xmldoc, Interfaces.ITuple t)
		{
			int tc, fc;
			XmlNodeList nodes;
			
			tc = int.Parse(((XMLTuple) t).getXmlDocument().DocumentElement.GetAttribute("tuplecount"));
			fc = int.Parse(((XMLTuple) t).getXmlDocument().DocumentElement.GetAttribute("fieldcount"));

			// With tc 1 and fc 2 the query is ./TupleSpace/Tuple[@tuplecount=1 and @fieldcount=2].
			// t must be an XMLTuple that carries both attributes as integers.
			String xpathsearchstring = "./TupleSpace/Tuple[@tuplecount=" + tc + 
				" and @fieldcount=" + fc +"]";

			nodes = xmldoc.SelectNodes(xpathsearchstring);

			return nodes;
		}
	}
}
