namespace XMLTupleSpaceShared
{
	using System;
	using System.Xml;
	using System.Xml.Serialization;
	using System.Text;
	using System.IO;
	using Interfaces;
	using Helpers;
	using System.Runtime.Serialization.Formatters.Soap;

	/// <summary>
	/// This class is very important, since it contains all sorts of "fixed" or static strings
	/// which are repetively used throughout the XMLTupleHandlers and XMLServer.
	/// 
	/// Functions from here can be seen as simple macros that streamline building an XMLTuple.
	/// </summary>
	public class XMLTupleHelper : System.MarshalByRefObject
	{
		/// <summary>
		/// Each template is loaded and then emptied by RemoveAll, so only the name of its root
		/// element remains.
		/// </summary>
		private static string xmltemplate 
			= "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Tuple><Tuple/></Tuple>";

		private static string xmlfortemplate 
			= "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Template><Tuple/></Template>";

		private static string buckettemplate
			= "<?xml version=\"1.0\" encoding=\"UTF-8\"?><TupleSpace><Tuple/></TupleSpace>";

		/// <summary>
		/// Creates a basic root node for the outer tuple. 
		/// All inner tuples or fields are contained within
		/// the tuple.
		/// </summary>
		/// <returns></returns>
		public static ExtendedXmlDocument createRootDocument()
		{
			ExtendedXmlDocument doc = new ExtendedXmlDocument();
			
			doc.LoadXml(xmltemplate);

			XmlNode root = doc.DocumentElement;
			// RemoveAll drops the attributes along with the placeholder child, which is why the
			// attributes are set again afterwards.
			root.RemoveAll();
			((XmlElement) root).SetAttribute("type", "Tuple");
			((XmlElement) root).SetAttribute("tuplecount", "0");
			((XmlElement) root).SetAttribute("fieldcount", "0");

			return doc;
		}

		public static ExtendedXmlDocument createRootDocumentForTemplate(XMLTemplate t)
		{
			ExtendedXmlDocument doc = new ExtendedXmlDocument();
			
			doc.LoadXml(xmlfortemplate);

			XmlNode root = doc.DocumentElement;
			// The type attribute records the template's runtime class name rather than a fixed
			// string.
			root.RemoveAll();
			((XmlElement) root).SetAttribute("type", t.GetType().ToString() );
			((XmlElement) root).SetAttribute("tuplecount", "0");
			((XmlElement) root).SetAttribute("fieldcount", "0");

			return doc;
		}

		public static ExtendedXmlDocument createRootDocumentforBucket()
		{
			ExtendedXmlDocument doc = new ExtendedXmlDocument();
			
			doc.LoadXml(buckettemplate);

			XmlNode root = doc.DocumentElement;
			// A bucket root has no fieldcount, only tuplecount, which the bucket keeps up to date.
			root.RemoveAll();
			((XmlElement) root).SetAttribute("root", "true");
			((XmlElement) root).SetAttribute("type", "XMLTupleBucket");
			((XmlElement) root).SetAttribute("tuplecount", "0");

			return doc;
		}

		// We use these function to format and build XML trees according to our preferences
		//
		/// <summary>
		/// Converts a ITuple, XMLTemplate or any Object type into an XML 
		/// document and returns it to the XMLServer for storage within a 
		/// ITupleBucket.
		/// 
		/// Cannot add raw datatype or C# classobject to the TupleSpace, need
		/// XMLTuple or XMLTemplate objects.
		/// </summary>
		/// <param name="xmldoc"></param>
		/// <param name="t"></param>
		/// <returns></returns>
		public static XmlNode convertToXML(ExtendedXmlDocument xmldoc, Object t)
		{
			// Templates are checked before tuples, so a value that passes both checks is stored as
			// a Template element.
			XmlNode fieldnode = xmldoc.CreateElement("TupleSpace");


			if( Datatypes.isXMLTemplate(t) ) 
			{
				fieldnode = stripXMLTuple((XMLTemplate) t, xmldoc);
			}
			else if( Datatypes.isXMLTuple(t) )
			{
				fieldnode = stripXMLTuple((ITuple) t, xmldoc);
			}
			
			else if( Datatypes.isObject(t) )
			{
				fieldnode = buildSoapNode(xmldoc, t);
			}

			// Anything else comes back as an empty TupleSpace element.
			return fieldnode;
		} // end function

		public static XmlNode convertFieldToXML(ExtendedXmlDocument xmldoc, XMLField f)
		{
			XmlNode fieldnode = xmldoc.CreateElement("Field");

			((XmlElement) fieldnode).SetAttribute("type", f.Type.ToString());
			// Stores only the value's string form; the type attribute is what lets it be converted
			// back.
			fieldnode.InnerText = f.FieldValue.ToString();

			return fieldnode;
		}

		public static XmlNode convertFieldToXML(ExtendedXmlDocument xmldoc, ExtendedXmlDocument s)
		{
			XmlNode fieldnode  = xmldoc.CreateElement("Field");
			((XmlElement) fieldnode).SetAttribute("type", "XMLDocument");

			// The document is stored as escaped text, not as child nodes.
			fieldnode.InnerText = s.OuterXml;

			return fieldnode;
		}

		public static XmlNode convertFieldToXML(ExtendedXmlDocument xmldoc, IMatchable m)
		{
			XmlNode fieldnode = buildSoapNode(xmldoc, m);
			((XmlElement) fieldnode).SetAttribute("type", "IMatchable");
			return fieldnode;

		}

		public static XmlNode convertFieldToXML(ExtendedXmlDocument xmldoc, IXMLMatchable m)
		{
			XmlNode fieldnode = buildSoapNode(xmldoc, m);
			((XmlElement) fieldnode).SetAttribute("type", "IXMLMatchable");
			return fieldnode;

		}


		public static XmlNodeList getFields(ExtendedXmlDocument xmldoc)
		{
			string getNextField 
				= "TupleSpace/Tuple/Field";

			XmlNodeList nodes = xmldoc.SelectNodes(getNextField);

			return nodes;
		}

		public static Object getFieldType(XmlNode node)
		{
			return ((XmlElement) node).GetAttribute("type");
		}

		public static Object getFieldvalue(XmlNode node)
		{
			return node.InnerText;
		}
		
		/// <summary>
		/// Serializes an object with the SoapFormatter and wraps
		/// the resulting Soap encoded XML nodes in a Field node.
		/// </summary>
		/// <param name="xmldoc"></param>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static XmlNode buildSoapNode(ExtendedXmlDocument xmldoc, Object obj)
		{
			// Compares the exact type name, so only a bare MarshalByRefObject takes this branch
			// and subclasses go on to serialization.
			if(obj.GetType().ToString().Equals("System.MarshalByRefObject") ) 
			{
				IMatchable objclass = obj as IMatchable;
				XmlNode n = xmldoc.CreateElement("MarshalByRefObject");
				n.InnerXml = (((System.Object) objclass).GetType().ToString()) + " denkste!";
				return n;
			}

			try
			{
				SoapFormatter format = new SoapFormatter();
				MemoryStream memory = new MemoryStream();
				format.Serialize(memory, obj);

				// GetBuffer can return more bytes than were written, so only memory.Length bytes
				// are decoded.
				byte[] buffer = memory.GetBuffer();
			
				System.Text.UTF8Encoding utf8 = new UTF8Encoding();
				String s = utf8.GetString(buffer, 0, (int) memory.Length);

				ExtendedXmlDocument doc = new ExtendedXmlDocument();

				doc.LoadXml(s);
				XmlNode n1 = xmldoc.CreateElement("Field");
                ((XmlElement) n1).SetAttribute("type", "Soap");

				// The SOAP root comes from a separate document, so it is imported before it is
				// attached.
				XmlNode n2 = xmldoc.ImportNode(doc.DocumentElement, true);
				n1.AppendChild(n2);
				return n1;
			} 
			catch (Exception e) 
			{
				// On failure an Error element holding the message and type name is returned in
				// place of a Field, so callers receive no exception.
				XmlNode n = xmldoc.CreateElement("Error");
				n.InnerText = e.Message + " ________ " + obj.GetType().ToString();
				return n;
			}
		}

		/// <summary>
		/// This method is used to copy an ExtendedXmlDocument into an
		/// XMLField, since XMLFields can also contain other xml documents.
		/// 
		/// The root element of the copied document is kept, since there
		/// might be cases where it would be desireable to keep the rootnode.
		/// </summary>
		/// <param name="xmldoc"></param>
		/// <param name="exdoc"></param>
		/// <returns></returns>
		public static XmlNode buildXmlDocumentNode(ExtendedXmlDocument xmldoc, ExtendedXmlDocument exdoc)
		{
			XmlNode n1 = xmldoc.CreateElement("Field");
			((XmlElement) n1).SetAttribute("type", "XmlDocument");

			// The source root element is kept as the single child of the Field.
			XmlNode n2 = xmldoc.ImportNode(exdoc.DocumentElement, true);
			
			n1.AppendChild(n2);

			return n1;
		}

		/// <summary>
		/// Takes a given XMLTuple object, and returns its ExtendedXmlDocument 
		/// with all unnecessary XML headers stripped off. This XmlNode can then
		/// be included within the TupleBucket.
		/// </summary>
		/// <param name="tuple"></param>
		/// <param name="xmldoc"></param>
		/// <returns></returns>
		public static XmlNode stripXMLTuple(ITuple tuple, ExtendedXmlDocument xmldoc)
		{
			XMLTuple result = (XMLTuple) tuple;
			ExtendedXmlDocument temp = result.getXmlDocument();

			XmlNode n = xmldoc.CreateElement("Tuple");

			((XmlElement) n).SetAttribute("type", temp.DocumentElement.GetAttribute("type"));
			((XmlElement) n).SetAttribute("tuplecount", temp.DocumentElement.GetAttribute("tuplecount"));
			((XmlElement) n).SetAttribute("fieldcount", temp.DocumentElement.GetAttribute("fieldcount"));

			foreach (XmlNode curElement in temp.DocumentElement.ChildNodes)
			{
				XmlNode child = xmldoc.ImportNode(curElement, true);
				n.AppendChild(child);
			}
				 
			return n;
		}

		public static XmlNode stripXMLTuple(XMLTemplate tuple, ExtendedXmlDocument xmldoc)
		{
			ExtendedXmlDocument temp = tuple.getXmlDocument();

			XmlNode n = xmldoc.CreateElement("Template");

			((XmlElement) n).SetAttribute("type", tuple.GetType().ToString() );
			((XmlElement) n).SetAttribute("tuplecount", temp.DocumentElement.GetAttribute("tuplecount"));
			((XmlElement) n).SetAttribute("fieldcount", temp.DocumentElement.GetAttribute("fieldcount"));

			foreach (XmlNode curElement in temp.DocumentElement.ChildNodes)
			{
				XmlNode child = xmldoc.ImportNode(curElement, true);
				n.AppendChild(child);
			}
				 
			return n;
		}


	} // end class XMLTupleHelper()
} // end namespace
