namespace XMLTupleSpaceShared
{
	using System;
	using System.Xml;

	/// <summary>
	/// This class provides a simple procedure to dump an XML document 
	/// in one string.
	/// </summary>
	public class XMLPrinter
	{
		public XMLPrinter()
		{
		}

		/// <summary>
		/// Prints a standard XML document, with low indentation.
		/// </summary>
		/// <param name="nodelist"></param>
		/// <returns></returns>
		public String printXML(XmlNodeList nodelist)
		{
			return GetChildNodes(nodelist, 0);
		}

		/// <summary>
		/// Prints a standard XML document given a starting indentation level.
		/// </summary>
		/// <param name="nodelist"></param>
		/// <param name="i"></param>
		/// <returns></returns>
		public String printXML(XmlNodeList nodelist, int i)
		{
			return GetChildNodes(nodelist, i);
		}

		//Recursive subroutine which gets child nodes
		private String GetChildNodes(XmlNodeList objNodeList, int intLevel)
		{
			System.String strNodeInformation = "";

			XmlDeclaration nodeDeclaration;

			foreach (XmlNode objChildNode in objNodeList)
			{
				strNodeInformation = strNodeInformation + "\n" + GetIndent(intLevel) + GetNodeType(objChildNode.NodeType) + " : " + objChildNode.Name;

				if (objChildNode.NodeType == XmlNodeType.XmlDeclaration)
				{
					nodeDeclaration = (XmlDeclaration) objChildNode;
					// No separator comes before "version", and no newline is added after
					// declarations.
					strNodeInformation = strNodeInformation + "version = " + nodeDeclaration.Version + " standalone = " + nodeDeclaration.Standalone;
				}
				else
				{
					strNodeInformation = strNodeInformation + " value = " + objChildNode.Value + "\n";
				}

				//Get attributes
				if (objChildNode.NodeType == XmlNodeType.Element)
				{
					foreach (XmlAttribute objAttribute in objChildNode.Attributes)
					{
						strNodeInformation = strNodeInformation + GetIndent(intLevel + 1) + GetNodeType(objAttribute.NodeType) + " : " + objAttribute.Name + " value = " + objAttribute.Value + "\n";
					}
				}

				//Get child nodes
				if (objChildNode.HasChildNodes)
				{
					strNodeInformation = strNodeInformation + GetChildNodes(objChildNode.ChildNodes, intLevel + 1);
				}
			}
			return strNodeInformation;
		} //End Function


		//Indentation subroutine
		string GetIndent(int intLevel)
		{
			string strIndent = "";

			// The loop runs intLevel + 1 times; level 2 gives six spaces.
			for (int i = 0; i <= intLevel; i++)
			{
				strIndent = strIndent + "  ";
			}
			return strIndent;
		} //End Function


		//Node types subroutine
		string GetNodeType(XmlNodeType intType)
		{
			// The cases follow the numeric order of XmlNodeType; 18 has no name there, and values
			// outside 0 to 18 give "UNKNOWN".
			switch (intType)
			{
				case XmlNodeType.None:
					return "NONE";
				case XmlNodeType.Element:
					return "ELEMENT";
				case XmlNodeType.Attribute:
					return "ATTRIBUTE";
				case XmlNodeType.Text:
					return "TEXT";
				case XmlNodeType.CDATA:
					return "CDATA SECTION";
				case XmlNodeType.EntityReference:
					return "ENTITY REFERENCE";
				case XmlNodeType.Entity:
					return "ENTITY";
				case XmlNodeType.ProcessingInstruction:
					return "PROCESSING INSTRUCTION";
				case XmlNodeType.Comment:
					return "COMMENT";
				case XmlNodeType.Document:
					return "DOCUMENT";
				case XmlNodeType.DocumentType:
					return "DOCUMENT TYPE";
				case XmlNodeType.DocumentFragment:
					return "DOCUMENT FRAGMENT";
				case XmlNodeType.Notation:
					return "NOTATION";
				case XmlNodeType.Whitespace:
					return "WHITESPACE";
				case XmlNodeType.SignificantWhitespace:
					return "SIGNIFICANT WHITESPACE";
				case XmlNodeType.EndElement:
					return "END ELEMENT";
				case XmlNodeType.EndEntity:
					return "END ENTITY";
				case XmlNodeType.XmlDeclaration:
					return "Xml DECLARATION";
				case (XmlNodeType) 18:
					return "NODE (ALL)";
			}
			return "UNKNOWN";
		} //End Function
	}
}
