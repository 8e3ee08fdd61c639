/*
 * Decides whether an XML document matches by running it through an XSLT stylesheet and treating
 * any non-empty output as a match. The constructor loads the stylesheet once into the xslt field,
 * trying the string first as a file path or URL, then as inline stylesheet markup. Each call to
 * matches reuses that loaded transform.
 */
using System;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.IO;
using Interfaces;

namespace MatchingRelations {
	/// <summary>
	/// Matches an XML-document using a XSLT stylesheet
	/// </summary>

	public class XSLMatch : IXMLMatchable {

		private XslTransform xslt;

		private string stylesheet = "";

		public XSLMatch(string style){
			stylesheet = style;
			xslt = new XslTransform();
			if ( isFile(stylesheet) || isURL(stylesheet) ){
				XmlTextReader xmlReader = new XmlTextReader(stylesheet);
				xmlReader.XmlResolver = null;
				Console.Out.WriteLine("URL or file");
				xslt.Load(xmlReader);
				xmlReader.Close();
			}
			else if ( isStyleSheet(stylesheet) ){
				
				Console.Out.WriteLine("Stylesheet");
				XmlDocument xmldoc = new XmlDocument();
				xmldoc.XmlResolver = null;
				xmldoc.LoadXml(stylesheet);
				xslt.Load(xmldoc.CreateNavigator());
				
			}
			Console.Out.WriteLine("XSLMatch");
		}

		private bool isFile(string name){
			
			FileInfo info = new FileInfo(name);
			return ( info.Exists);
		}

		private bool isURL(string name){
			
			try{
					
				UriBuilder builder = new UriBuilder(name);
				XmlDocument test = new XmlDocument();
				test.XmlResolver = null;
				// The URL test actually loads the document from the given string, so it returns
				// true only when that load succeeds.
				test.Load(name);
				return true;
			}catch (Exception e ){
				Console.Out.WriteLine (e.StackTrace);
				return false;
			}
		}

		private bool isStyleSheet(string name){
			try{
					
				XmlDocument test = new XmlDocument();
				test.XmlResolver = null;
				// This only checks that the string parses as XML, not that it is a valid XSLT
				// stylesheet.
				test.LoadXml(name);
				return true;
			}catch (Exception e ){
				Console.Out.WriteLine (e.StackTrace);
				return false;
			}
		}

		#region IXMLMatchable implementation
		/// <summary>
		/// Any output of the transform counts as a match; an empty result does not.
		/// </summary>
		public bool matches(XmlDocument o) {
			XsltArgumentList argumentList = new XsltArgumentList();
			StringWriter writer = new StringWriter();
			xslt.Transform (o.CreateNavigator(), argumentList, writer);
			if(writer.ToString().Length < 1){
				return false;
			}
			return true;
		}
		
		#endregion
	}
}
