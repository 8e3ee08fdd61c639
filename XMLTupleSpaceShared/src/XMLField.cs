using System;
using System.Xml;
using System.Xml.Serialization;
using Helpers;
using Interfaces;
using System.Runtime.Serialization.Formatters.Soap;

namespace XMLTupleSpaceShared
{
	/// <summary>
	/// XMLField is a wrapper class around basic datatypes and objects. It is used
	/// to distinguish between datatypes in XML documents, since casting or typing
	/// within XML is not well enough defined.
	/// 
	/// It can either store two things.
	/// 
	/// 1. A .NET supported Datatype.
	/// 
	/// 2. A generic C# object.
	/// </summary>
	[Serializable()]
	public class XMLField : System.MarshalByRefObject, Interfaces.IField
	{
		private string type;

		// could be XMLNode or actual datatype.
		private Object fieldvalue;

		// This is the default constructor.
		public XMLField()
		{
			type = null;
			fieldvalue = null;
		}

		// all of the .net supported types are now constructors.

		public XMLField(byte b)
		{
			type = (b.GetType()).ToString();
			fieldvalue = b;
		}

		public XMLField(sbyte sb)
		{
			type = (sb.GetType()).ToString();
			fieldvalue = sb;
		}

		public XMLField(short s)
		{
			type = (s.GetType()).ToString();
			fieldvalue = s;
		}

		public XMLField(int i)
		{
			type = (i.GetType()).ToString();
			fieldvalue = i;
		}

		public XMLField(long l)
		{
			type = (l.GetType()).ToString();
			fieldvalue = l;
		}

		public XMLField(float f)
		{
			type = (f.GetType()).ToString();
			fieldvalue = f;
		}

		public XMLField(double d)
		{
			type = (d.GetType()).ToString();
			fieldvalue = d;
		}

		public XMLField(char c)
		{
			type = (c.GetType()).ToString();
			fieldvalue = c;
		}

		public XMLField(string s)
		{
			// Throws on a null string, because the type name is taken from the value itself.
			type = (s.GetType()).ToString();
			
			fieldvalue = s;
		}

		/*
		 * Generic object, serialized into a Soap encoded XmlNode.
		 */
		public XMLField(Object o)
		{
			type = "Soap";

			ExtendedXmlDocument mydoc = new ExtendedXmlDocument();

			XmlNode n = XMLTupleHelper.buildSoapNode(mydoc, o);

			fieldvalue = n;
		}

		public XMLField(Object[] o)
		{
			type = "Soap";

			ExtendedXmlDocument mydoc = new ExtendedXmlDocument();

			XmlNode n = XMLTupleHelper.buildSoapNode(mydoc, o);

			fieldvalue = n;
		}

		/// <summary>
		/// Type is not set here, so it stays null for document fields.
		/// </summary>
		public XMLField(ExtendedXmlDocument doc)
		{
			ExtendedXmlDocument exdoc = new ExtendedXmlDocument();

			fieldvalue = XMLTupleHelper.buildXmlDocumentNode(exdoc, doc);
		}

		public string Type
		{
			get {return type;}
			set {type = value;}
		}

		public Object FieldValue
		{
			get 
			{ 
				return fieldvalue;
			}	
			set 
			{
				fieldvalue = value;
			}
		}

		/// <summary>
		/// For a node value the inner XML is cast back using Type; otherwise the value's string
		/// form is used.
		/// </summary>
		public Object getObject()
		{
			if( fieldvalue is XmlNode )
			{	
				string s = ((XmlNode) fieldvalue).InnerXml;
				return (Datatypes.castToObject(this.Type, s));
			}
			else
			{			
				return (Datatypes.castToObject(this.Type, this.FieldValue.ToString()));
			}
		}

		public override string ToString() 
		{
			// Throws when no value was ever set, for example after the default constructor.
			return fieldvalue.ToString();
		}

}
}
