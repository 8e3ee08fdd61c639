/*
 * Matches by shape only. The root counts must agree; then the children are paired in order and
 * only their element names are checked, never field values or the insides of nested tuples.
 */
using System;
using System.Collections;
using System.Xml;
using Interfaces;

namespace XMLTupleSpaceShared
{
  [Serializable]
  public class FlatTemplate : XMLTemplate{

		public FlatTemplate() : base(){

		}

		//------------------------Templates---------------------
		public FlatTemplate(FieldTemplate fieldTemplate) : base(fieldTemplate){}

		public FlatTemplate(TupleTemplate tupleTemplate) : base(tupleTemplate){}

		public FlatTemplate(int i) : base(i){}

		public FlatTemplate(byte b) : base(b){}

		public FlatTemplate(sbyte sb) : base(sb){}

		public FlatTemplate(short s) : base(s){}

		public FlatTemplate(long l) : base(l){}

		public FlatTemplate(float f) : base(f){}

		public FlatTemplate(double d) : base(d){}
		
		public FlatTemplate(char c) : base(c){}

		public FlatTemplate(string s) : base(s){}

		public FlatTemplate(XMLTemplate t) : base(t){}

		public FlatTemplate(IMatchable m) : base(m){}

		public FlatTemplate(IXMLMatchable m) : base(m){}
		
		public FlatTemplate(object o) : base(o){}

		public FlatTemplate(ITuple t) : base(t){}

		public FlatTemplate(IField f) : base(f){}
		//----------------match------------
		public override bool matches(XmlNode xmldoc){
			return match(this.getXmlDocument().DocumentElement, xmldoc);
		}

		public override bool match(XmlNode templatenode, XmlNode tuplenode){
			bool result = true;
			IEnumerator templateEnum = templatenode.ChildNodes.GetEnumerator();
			IEnumerator tupleEnum = tuplenode.ChildNodes.GetEnumerator();

			if(!this.compareCount(templatenode, tuplenode)){
				return false;
			}else{
				// Pairing stops at the shorter child list. Pairs whose names differ but fall under
				// none of the branches below are skipped.
				while(tupleEnum.MoveNext() && templateEnum.MoveNext()){
				 	if(this.elementNameMatch((XmlNode)templateEnum.Current, (XmlNode)tupleEnum.Current).Equals("Field")){
						// result is always true here, since every false result has already
						// returned, so equal Field or Tuple names alone accept the pair.
						result = (true && result) ? true : false;
						if(!result){
							return false;
						}
					}else if(this.elementNameMatch((XmlNode)templateEnum.Current, (XmlNode)tupleEnum.Current).Equals("Tuple")){
						result = (true && result) ? true : false;
						if(!result){
							return false;
						}
					}else if(((XmlNode)templateEnum.Current).Name.Equals("Template")){
						// A nested Template is not evaluated. The tuple only has to hold a Tuple
						// node in that position, the same rule as for TupleTemplate.
						result = result && tupleTemplatematch((XmlNode)tupleEnum.Current, (XmlNode)templateEnum.Current);
						if(!result){
							return false;
						}
					}else if(((XmlNode)templateEnum.Current).Name.Equals("TupleTemplate")){
						result = result && tupleTemplatematch((XmlNode)tupleEnum.Current, (XmlNode)templateEnum.Current);
						if(!result){
							return false;
						}
					}else if(((XmlNode)templateEnum.Current).Name.Equals("FieldTemplate")){
						// A FieldTemplate accepts any Field node, whatever its type or value.
						result = result && fieldTemplatematch((XmlNode)tupleEnum.Current, (XmlNode)templateEnum.Current);
						if(!result){
							return false;
						}
					}
				}
				return result;
			}
		}
	}
}
