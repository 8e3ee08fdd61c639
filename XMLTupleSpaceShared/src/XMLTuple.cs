/*
 * Holds a tuple as an XML document whose root element collects Field nodes for values and Tuple
 * nodes for nested tuples. Each add method builds a node, appends it under the root and advances
 * one of two counters, whose value is mirrored into the root's fieldcount or tuplecount attribute;
 * the templates compare these attributes before matching. The get methods read the root's direct
 * children back into XMLField and XMLTuple objects.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Xml;
using Interfaces;
using Helpers;

namespace XMLTupleSpaceShared
{
	[Serializable]
	public class XMLTuple : ITuple{
		/// <summary>
		/// Holds the last value given to the object constructor or to add(ITuple).
		/// </summary>
		private object wert;
		protected ExtendedXmlDocument xmldoc;
		protected XMLField field;
		/// <summary>
		/// Both counters start at 1 and are written to the root before being incremented, so after
		/// n adds of one kind the attribute reads n.
		/// </summary>
		private int tuplecount = 1;
		private int fieldcount = 1;

		//constructors for XMLTuple

		public XMLTuple(){
			xmldoc = XMLTupleHelper.createRootDocument();
		}

		public XMLTuple(int i){
			xmldoc = XMLTupleHelper.createRootDocument();
			field = new XMLField(i);
			add(field);
		}

		public XMLTuple(byte b){
			xmldoc = XMLTupleHelper.createRootDocument();
			field = new XMLField(b);
			add(field);
		}

		public XMLTuple(sbyte sb){
			xmldoc = XMLTupleHelper.createRootDocument();
			field = new XMLField(sb);
			add(field);
		}

		public XMLTuple(short s){
			xmldoc = XMLTupleHelper.createRootDocument();
			field = new XMLField(s);
			add(field);
		}

		public XMLTuple(long l){
			xmldoc = XMLTupleHelper.createRootDocument();
			field = new XMLField(l);
			add(field);
		}

		public XMLTuple(float f){
			xmldoc = XMLTupleHelper.createRootDocument();
			field = new XMLField(f);
			add(field);
		}

		public XMLTuple(double d){
			xmldoc = XMLTupleHelper.createRootDocument();
			field = new XMLField(d);
			add(field);
		}

		public XMLTuple(char c){
			xmldoc = XMLTupleHelper.createRootDocument();
			field = new XMLField(c);
			add(field);
		}

		public XMLTuple(string s){
			xmldoc = XMLTupleHelper.createRootDocument();
			field = new XMLField(s);
			add(field);
		}

		public XMLTuple(object o){
			try{
				wert = o;
				xmldoc = XMLTupleHelper.createRootDocument();
				add(wert);
			}catch(Exception e){
				Console.WriteLine("Exception on creation of XMLTuple : " + e.Message);
				// The exception is logged and rethrown, so construction still fails.
				throw;
			}
		}

		public XMLTuple(ITuple t){
			xmldoc = XMLTupleHelper.createRootDocument();
			add(t);
		}

		public XMLTuple(IField f){
			xmldoc = XMLTupleHelper.createRootDocument();
			add(f);
		}

		public ExtendedXmlDocument getXmlDocument(){
			return xmldoc;
		}

		//----------------------add methods----------------

		public void add(ITuple t){
			wert = t;
			XmlNode n = XMLTupleHelper.convertToXML(xmldoc, t);
			this.xmldoc.DocumentElement.AppendChild(n);
			increasecount();
		}

		public void add(object t){
			XmlNode n = XMLTupleHelper.buildSoapNode(xmldoc, t);
			this.xmldoc.DocumentElement.AppendChild(n);
			incFieldcount();
		}

		public void add(IField f){
			XmlNode n;
			// An XmlNode from another document is imported with ImportNode first, since
			// AppendChild rejects nodes owned by a different document. Any other value goes
			// through the XMLField overload, so the IField must be an XMLField or the cast throws.
			if(f.FieldValue is ExtendedXmlDocument){
				n = XMLTupleHelper.convertFieldToXML(xmldoc, (ExtendedXmlDocument)f.FieldValue);
			}else if(f.FieldValue is XmlNode){
				n = xmldoc.ImportNode(f.FieldValue as XmlNode, true);
			}else{
				n = XMLTupleHelper.convertFieldToXML(xmldoc, (XMLField)f);
			}
			this.xmldoc.DocumentElement.AppendChild(n);
			incFieldcount();
		}

		public void importXMLTuple(XmlNode node){
			// Appends a deep copy without touching fieldcount or tuplecount, so the count
			// attributes do not include this node.
			XmlNode imported = xmldoc.ImportNode(node, true);
			xmldoc.DocumentElement.AppendChild(imported);
		}

		public IEnumerator getList(){
			return xmldoc.GetEnumerator();
		}

		public int getTupleID(){
			return 0;
		}

		/// <summary>
		/// Synchronized locks on this instance, so concurrent calls on one tuple write the file one
		/// at a time.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void writeToFile(string name){
			xmldoc.writeToFile(name);
		}

		public override string ToString(){
			XMLPrinter printer = new XMLPrinter();
			return printer.printXML(xmldoc.ChildNodes);
		}

		//---------------------------------counter

		public void incFieldcount(){
			xmldoc.DocumentElement.SetAttribute("fieldcount", fieldcount.ToString());
			fieldcount++;
		}

		public void increasecount(){
			xmldoc.DocumentElement.SetAttribute("tuplecount", tuplecount.ToString());
			tuplecount++;
		}

		public int TupleCount{
			get{
				// Read from the root attribute, not the private counter. If the attribute is
				// absent, GetAttribute gives an empty string and int.Parse throws FormatException.
				return int.Parse(getXmlDocument().DocumentElement.GetAttribute("tuplecount"));
			}
		}

		public int FieldCount{
			get{
				return int.Parse(getXmlDocument().DocumentElement.GetAttribute("fieldcount"));
			}
		}

		//---------------------------------access to entries

		public ArrayList getFields(){
			ArrayList list = new ArrayList();
			XMLField f;
			XmlNodeList nodes = getXmlDocument().DocumentElement.ChildNodes;
			if(nodes.Count == 0){
				Console.WriteLine("list ist leer");
			}
			string type;
			// Only direct children named Field are returned; fields inside nested tuples are not
			// visited.
			foreach(XmlNode node in nodes){
				if(node.Name.Equals("Field")){
					Console.WriteLine("Feld gefunden: " + node.Name);
					type = ((XmlElement)node).GetAttribute("type");
					f = new XMLField(Datatypes.storedValue(node));
					f.Type = type;
					list.Add(f);
				}
			}
			if(list.Count == 0){
				Console.WriteLine("arraylist ist leer");
			}
			return list;
		}

		public ArrayList getTuples(){
			ArrayList list = new ArrayList();
			XmlNodeList nodes = getXmlDocument().DocumentElement.ChildNodes;
			XMLTuple t;
			foreach(XmlNode node in nodes){
				if(node.Name.Equals("Tuple")){
					t = new XMLTuple();
					// LoadXml replaces the new tuple's root with a copy of the nested Tuple node,
					// but its private counters stay at 1, so a later add on the copy overwrites
					// the copied count attributes starting from 1.
					t.getXmlDocument().LoadXml(node.OuterXml);
					list.Add(t);
				}
			}
			return list;
		}

		public ArrayList getEntries(){
			ArrayList list = new ArrayList();
			XmlNodeList nodes = getXmlDocument().DocumentElement.ChildNodes;
			XMLTuple t;
			XMLField f;
			string type;
			// Returns Tuple and Field children together in document order, and skips any other
			// child nodes.
			foreach(XmlNode node in nodes){
				if(node.Name.Equals("Tuple")){
					t = new XMLTuple();
					t.getXmlDocument().LoadXml(node.OuterXml);
					list.Add(t);
				}else if(node.Name.Equals("Field")){
					Console.WriteLine("Feld gefunden: " + node.Name);
					type = ((XmlElement)node).GetAttribute("type");
					f = new XMLField(Datatypes.storedValue(node));
					f.Type = type;
					list.Add(f);
				}
			}
			return list;
		}
	}
}
