/*
 * Parses the url attribute of the first wellknown element in an XML file into a UriBuilder that
 * supplies host, port, path and an id prefix.
 */
using System;
using System.Xml;

namespace Helpers
{
	public class TupleSpaceConfiguraton
	{
		private UriBuilder uri;
		private XmlDocument xmldoc;

		public TupleSpaceConfiguraton(string xmlFile)
		{
			xmldoc = new XmlDocument();
			using( XmlTextReader reader = new XmlTextReader(xmlFile) { XmlResolver = null } )
			{
				xmldoc.Load(reader);
			}
			
			// Without that attribute node is null and the next line throws.
			XmlNode node = xmldoc.SelectSingleNode("//wellknown/@url");

			uri = new UriBuilder( node.InnerXml );
		}

		public int getServerPort() { return uri.Port; }
		public string getServerName() { return uri.Host; }
		public string getEndPoint() { return uri.Path; }
		public string getFullServerString() { return uri.Scheme + "://" + getServerName() + ":" + getServerPort(); }
		public Uri getUri() { return uri.Uri; }

		public string createGUID()
		{
			return getUri().ToString() + ":" + Guid.NewGuid();
		}
	}
}
