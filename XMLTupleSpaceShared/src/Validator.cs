using System;
using System.Xml;
using System.Xml.Schema;


namespace XMLTupleSpaceShared
{
	/// <summary>
	/// Validator does syntactical checks against the given schema file.
	/// Even after validating, it must also be checked for Semantic errors.
	/// </summary>
	internal class Validator {
		
		/// <summary>
		/// Problems are written to the console, never thrown, so a caller cannot tell whether the
		/// file passed.
		/// </summary>
		public void validate(string schemauri, string xmlfile)
		{
			XmlValidatingReader myXmlValidatingReader = null;

			try
			{
				// Create the XmlValidatingReader and specify the XML file to read.
				
				// Implement the validation via the ValidationType property.
				// With this property, you specify the type of reader you want 
				// (DTD, XDR, Schema) and validation will be performed when you
				// call one of the Read methods.

				XmlTextReader tr = new XmlTextReader(xmlfile);
				tr.WhitespaceHandling = WhitespaceHandling.Significant;
			
				myXmlValidatingReader = new XmlValidatingReader(tr);
				// The schema is registered under the namespace read from its own targetNamespace
				// attribute.
				myXmlValidatingReader.Schemas.Add(GetTargetNamespace(schemauri), schemauri);
				// With no resolver, external references in the document are not fetched.
				myXmlValidatingReader.XmlResolver = null;

				myXmlValidatingReader.ValidationEventHandler += new 
					ValidationEventHandler(OnValidationError);
				
				// Read XML data
				while (myXmlValidatingReader.Read()){}

			}	
			catch (Exception e)
			{
				Console.WriteLine (e.Message);
			}
			finally
			{
				if (myXmlValidatingReader != null)
					myXmlValidatingReader.Close();
			}
		}
		
		private static void OnValidationError (object sender, 
			ValidationEventArgs e) 
		{	
			Console.WriteLine (e.Message);
		}	

		/// <summary>
		/// Returns the targetNamespace of the first schema element that has one, or an empty string
		/// when none is found.
		/// </summary>
		public static string GetTargetNamespace(string src)
		{
			XmlTextReader xr = null;

			try
			{
				xr = new XmlTextReader(src);  

				xr.WhitespaceHandling = WhitespaceHandling.Significant;

				while (xr.Read())
				{
					if (xr.NodeType == XmlNodeType.Element && xr.LocalName == "schema")
					{
						while (xr.MoveToNextAttribute())
						{
							if (xr.Name == "targetNamespace")
								return xr.Value;
						}
					}
				}
				return "";
			}
			finally
			{
				if (xr != null)
					xr.Close();
			}

		}

	}
}
