/*
 * Two template kinds that decide whether a stored node matches them. Both do it by calling match
 * with the template's own root element and the candidate node. FlatTypeTemplate accepts a node
 * when its tuple count and field count, as read by the inherited gettuplecount and getfieldcount,
 * equal the template's, and it never looks at child content. FlatValueTemplate first requires
 * equal counts through compareCount, then pairs the children of both nodes in order and hands each
 * pair to an inherited matcher chosen by element name. Neither class keeps state of its own, and
 * each constructor only passes its argument to the matching XMLTemplate constructor.
 */
namespace XMLTupleSpaceShared
{
	using System;
	using System.Xml;
	using System.Collections;
	using Interfaces;
	using Helpers;

	/// <summary>
	/// This class just deals with comparison of filedcounts and tuplecounts.
	/// </summary>
	[Serializable]
	public class FlatTypeTemplate : XMLTemplate
	{
		public FlatTypeTemplate()
		{
		}

		public FlatTypeTemplate(FieldTemplate fieldTemplate) : base(fieldTemplate)
		{
		}

		public FlatTypeTemplate(TupleTemplate tupleTemplate) : base(tupleTemplate)
		{
		}

		public FlatTypeTemplate(int i) : base(i)
		{
		}

		public FlatTypeTemplate(byte b) : base(b)
		{
		}

		public FlatTypeTemplate(sbyte sb) : base(sb)
		{
		}

		public FlatTypeTemplate(short s) : base(s)
		{
		}

		public FlatTypeTemplate(long l) : base(l)
		{
		}

		public FlatTypeTemplate(float f) : base(f)
		{
		}

		public FlatTypeTemplate(double d) : base(d)
		{
		}

		public FlatTypeTemplate(char c) : base(c)
		{
		}

		public FlatTypeTemplate(string s) : base(s)
		{
		}

		public FlatTypeTemplate(XMLTemplate t) : base(t)
		{
		}

		public FlatTypeTemplate(Interfaces.IMatchable m) : base(m)
		{
		}

		public FlatTypeTemplate(Interfaces.IXMLMatchable m) : base(m)
		{
		}

		public FlatTypeTemplate(System.Object o) : base(o)
		{
		}

		public FlatTypeTemplate(Interfaces.ITuple t) : base(t)
		{
		}

		public FlatTypeTemplate(Interfaces.IField f) : base(f)
		{
		}

		public override bool matches(System.Xml.XmlNode xmldoc)
		{
			// The template's own document element is the template side and the candidate node is
			// the tuple side.
			return match(getXmlDocument().DocumentElement, xmldoc);
		}

		public override bool match(XmlNode templatenode, XmlNode tuplenode)
		{
			int templatetuplecount = gettuplecount(templatenode);
			int templatefieldcount = getfieldcount(templatenode);


			// For example, template counts 1 and 2 against tuple counts 1 and 3 give false. Only
			// the first layer is counted, so equal counts with different field values still give
			// true.
			int tupletuplecount = gettuplecount(tuplenode);
			int tuplefieldcount = getfieldcount(tuplenode);

			// Do it only on the first layer!!!
			if(templatetuplecount == tupletuplecount && templatefieldcount == tuplefieldcount )
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}


	[Serializable]
	public class FlatValueTemplate : XMLTemplate
	{
		public FlatValueTemplate()
		{
		}

		public FlatValueTemplate(FieldTemplate fieldTemplate) : base(fieldTemplate)
		{
		}

		public FlatValueTemplate(TupleTemplate tupleTemplate) : base(tupleTemplate)
		{
		}

		public FlatValueTemplate(int i) : base(i)
		{
		}

		public FlatValueTemplate(byte b) : base(b)
		{
		}

		public FlatValueTemplate(sbyte sb) : base(sb)
		{
		}

		public FlatValueTemplate(short s) : base(s)
		{
		}

		public FlatValueTemplate(long l) : base(l)
		{
		}

		public FlatValueTemplate(float f) : base(f)
		{
		}

		public FlatValueTemplate(double d) : base(d)
		{
		}

		public FlatValueTemplate(char c) : base(c)
		{
		}

		public FlatValueTemplate(string s) : base(s)
		{
		}

		public FlatValueTemplate(XMLTemplate t) : base(t)
		{
		}

		public FlatValueTemplate(Interfaces.IMatchable m) : base(m)
		{
		}

		public FlatValueTemplate(Interfaces.IXMLMatchable m) : base(m)
		{
		}

		public FlatValueTemplate(System.Object o) : base(o)
		{
		}

		public FlatValueTemplate(Interfaces.ITuple t) : base(t)
		{
		}

		public FlatValueTemplate(Interfaces.IField f) : base(f)
		{
		}

		public override bool matches(System.Xml.XmlNode xmldoc)
		{
			return match(getXmlDocument().DocumentElement, xmldoc);
		}

		public override bool match(XmlNode templatenode, XmlNode tuplenode)
		{
			// Starting at true means equal counts with no child pairs give true.
			bool result = true;

			/*
			 * FlatTypeValueMatch does two things :
			 * 1. Compare gettuplecount and getfieldcount of the XMLTuple and the XMLTemplate
			 * 2. if 1 succeeds, the child nodes of both are compared one by one.
			 */
			IEnumerator templateEnum = templatenode.ChildNodes.GetEnumerator();
			IEnumerator tupleEnum = tuplenode.ChildNodes.GetEnumerator();

			// simple gettuplecount vs. gettuplecount and getfieldcount and getfieldcount match
			// before matching the individual nodes.
			if(compareCount(templatenode, tuplenode))
			{
				// Children are paired by position, and the loop stops as soon as either list runs
				// out, so extra children on the longer side are never compared.
				while (tupleEnum.MoveNext() && templateEnum.MoveNext() )
				{
					// The result of elementNameMatch picks the "Field" and "Tuple" cases.
					// Otherwise the template child's own name picks the matcher, and a pair that
					// fits no branch is skipped without changing result.
					String names = elementNameMatch( ((XmlNode) templateEnum.Current), ((XmlNode) tupleEnum.Current) );

					if(names.Equals("Field"))
					{
						// Every branch breaks on the first false, so no later pairs are examined.
						result = result && matchFields( ((XmlNode) templateEnum.Current), ((XmlNode) tupleEnum.Current) );
						if(result == false)
							break;
					} // end if

					else if(names.Equals("Tuple"))
					{
						// A nested Tuple pair is accepted here without its content being compared.
						result = (result && true);
						if(result == false)
							break;
					} //end if

					else if( ((XmlNode) templateEnum.Current).Name.Equals("Template") )
					{
						// The tuple child is passed first and the template child second, the
						// reverse of the matchFields call.
						result = result && tupleTemplatematch(((XmlNode) tupleEnum.Current), ((XmlNode) templateEnum.Current) );
						if(result == false)
							break;
					} // end if

					else if( ((XmlNode) templateEnum.Current).Name.Equals("TupleTemplate") )
					{
						result = result && tupleTemplatematch(((XmlNode) tupleEnum.Current), ((XmlNode) templateEnum.Current) );
						if(result == false)
							break;
					} // end if

					else if( ((XmlNode) templateEnum.Current).Name.Equals("FieldTemplate") )
					{
						result = result && fieldTemplatematch(((XmlNode) tupleEnum.Current), ((XmlNode) templateEnum.Current) );
						if(result == false)
							break;
					} // end if
				} // end while

			}// end if
			else
			{
				// the number of tuples, or fields was not equal. The entire tuple != the entire template.
				return false;
			}

			return result;
		}

	}
}
