/*
 * Matches on size alone: a tuple fits when its tuplecount plus fieldcount equals the template's,
 * whatever the entries' names, types or values.
 */
using System.Xml;
using Interfaces;

namespace XMLTupleSpaceShared
{
  [System.Serializable]
  public class FlatSizeTemplate : XMLTemplate{

		public FlatSizeTemplate() : base(){

		}

		//------------------------Templates---------------------
		public FlatSizeTemplate(FieldTemplate fieldTemplate) : base(fieldTemplate){}

		public FlatSizeTemplate(TupleTemplate tupleTemplate) : base(tupleTemplate){}

		public FlatSizeTemplate(int i) : base(i){}

		public FlatSizeTemplate(byte b) : base(b){}

		public FlatSizeTemplate(sbyte sb) : base(sb){}

		public FlatSizeTemplate(short s) : base(s){}

		public FlatSizeTemplate(long l) : base(l){}

		public FlatSizeTemplate(float f) : base(f){}

		public FlatSizeTemplate(double d) : base(d){}
		
		public FlatSizeTemplate(char c) : base(c){}

		public FlatSizeTemplate(string s) : base(s){}

		public FlatSizeTemplate(XMLTemplate t) : base(t){}

		public FlatSizeTemplate(IMatchable m) : base(m){}

		public FlatSizeTemplate(IXMLMatchable m) : base(m){}
		
		public FlatSizeTemplate(object o) : base(o){}

		public FlatSizeTemplate(ITuple t) : base(t){}

		public FlatSizeTemplate(IField f) : base(f){}

		public override bool matches(XmlNode xmldoc){
			// Starts from the template's root element, whose count attributes are set as entries
			// are added.
			return match(this.getXmlDocument().DocumentElement, xmldoc);
		}

		public override bool match(XmlNode templatenode, XmlNode tuplenode){
			//count==count
			int tuplecount1 = gettuplecount(templatenode);
			int fieldcount1 = getfieldcount(templatenode);
			int tuplecount2 = gettuplecount(tuplenode);
			int fieldcount2 = getfieldcount(tuplenode);
			// Only the sums are compared, so a template with tuplecount 2 and fieldcount 3 (sum 5)
			// matches a tuple with 1 and 4. A missing count attribute reads as an empty string,
			// and int.Parse then throws FormatException.
			int count1 = tuplecount1 + fieldcount1;
			int count2 = tuplecount2 + fieldcount2;
			
			if(count1 == count2){return true;}
			return false;
		}
}
}
