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
			string strNodeInformation = GetChildNodes(nodelist, 0);

			return strNodeInformation;
		}

		/// <summary>
		/// Prints a standard XML document given a starting indentation level.
		/// </summary>
		/// <param name="nodelist"></param>
		/// <param name="i"></param>
		/// <returns></returns>
		public String printXML(XmlNodeList nodelist, int i)
		{
			string strNodeInformation = GetChildNodes(nodelist, i);

			return strNodeInformation;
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
			// The cases follow the numeric order of XmlNodeType; values outside 0 to 18 give
			// "UNKNOWN".
			switch (Convert.ToInt32(intType))
			{
				case 0:
					return "NONE";
				case 1:
					return "ELEMENT";
				case 2:
					return "ATTRIBUTE";
				case 3:
					return "TEXT";
				case 4:
					return "CDATA SECTION";
				case 5:
					return "ENTITY REFERENCE";
				case 6:
					return "ENTITY";
				case 7:
					return "PROCESSING INSTRUCTION";
				case 8:
					return "COMMENT";
				case 9:
					return "DOCUMENT";
				case 10:
					return "DOCUMENT TYPE";
				case 11:
					return "DOCUMENT FRAGMENT";
				case 12:
					return "NOTATION";
				case 13:
					return "WHITESPACE";
				case 14:
					return "SIGNIFICANT WHITESPACE";
				case 15:
					return "END ELEMENT";
				case 16:
					return "END ENTITY";
				case 17:
					return "Xml DECLARATION";
				case 18:
					return "NODE (ALL)";
			}
			return "UNKNOWN";
		} //End Function
	}
}
