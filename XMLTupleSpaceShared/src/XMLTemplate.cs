using System;
using System.Collections;
using System.Xml;
using Interfaces;
using Helpers;

namespace XMLTupleSpaceShared
{
	[Serializable]
	public abstract class XMLTemplate : XMLTuple{
		protected static readonly string UNEQUAL = "unequal";

		public abstract bool matches(XmlNode xmldoc);

		public abstract bool match(XmlNode templatenode, XmlNode tuplenode);

		//constructors for XMLTemplate

		public XMLTemplate() : base(){
			xmldoc = XMLTupleHelper.createRootDocumentForTemplate(this);
		}

		public XMLTemplate(FieldTemplate fieldTemplate) : base(){
			xmldoc = XMLTupleHelper.createRootDocumentForTemplate(this);
			this.add(fieldTemplate);
		}

		public XMLTemplate(TupleTemplate tupleTemplate) : base(){
			xmldoc = XMLTupleHelper.createRootDocumentForTemplate(this);
			this.add(tupleTemplate);
		}

		public XMLTemplate(IMatchable m) : base(){
			xmldoc = XMLTupleHelper.createRootDocumentForTemplate(this);
			this.add(m);
		}

		public XMLTemplate(IXMLMatchable m) : base(){
			xmldoc = XMLTupleHelper.createRootDocumentForTemplate(this);
			this.add(m);
		}

		public XMLTemplate(int i) : base(){
			xmldoc = XMLTupleHelper.createRootDocumentForTemplate(this);
			field = new XMLField(i);
			base.add(field);
		}

		public XMLTemplate(byte b) : base(){
			xmldoc = XMLTupleHelper.createRootDocumentForTemplate(this);
			field = new XMLField(b);
			base.add(field);
		}

		public XMLTemplate(sbyte sb) : base(){
			xmldoc = XMLTupleHelper.createRootDocumentForTemplate(this);
			field = new XMLField(sb);
			base.add(field);
		}

		public XMLTemplate(short s) : base(){
			xmldoc = XMLTupleHelper.createRootDocumentForTemplate(this);
			field = new XMLField(s);
			base.add(field);
		}

		public XMLTemplate(long l) : base(){
			xmldoc = XMLTupleHelper.createRootDocumentForTemplate(this);
			field = new XMLField(l);
			base.add(field);
		}

		public XMLTemplate(float f) : base(){
			xmldoc = XMLTupleHelper.createRootDocumentForTemplate(this);
			field = new XMLField(f);
			base.add(field);
		}

		public XMLTemplate(double d) : base(){
			xmldoc = XMLTupleHelper.createRootDocumentForTemplate(this);
			field = new XMLField(d);
			base.add(field);
		}

		public XMLTemplate(char c) : base(){
			xmldoc = XMLTupleHelper.createRootDocumentForTemplate(this);
			field = new XMLField(c);
			base.add(field);
		}

		public XMLTemplate(string s) : base(){
			xmldoc = XMLTupleHelper.createRootDocumentForTemplate(this);
			field = new XMLField(s);
			base.add(field);
		}

		public XMLTemplate(Object o) : base(){
			xmldoc = XMLTupleHelper.createRootDocumentForTemplate(this);
			field = new XMLField(o);
			base.add(field);
		}

		public XMLTemplate(ITuple t){
			xmldoc.LoadXml(((XMLTuple)t).getXmlDocument().DocumentElement.OuterXml);
		}

		public XMLTemplate(IField f){
			xmldoc = XMLTupleHelper.createRootDocumentForTemplate(this);
			base.add(f);
		}

		//----------------------ERWEITERN DER IXMLTuple Methode IXMLTemplate XMLTuple----------------

		public void add(XMLTemplate t){
			XmlNode n = XMLTupleHelper.convertToXML(xmldoc, t);
			this.xmldoc.DocumentElement.AppendChild(n);
			increasecount();
		}

		public void add(FieldTemplate fieldTemplate){
			XmlNode n = xmldoc.CreateElement("FieldTemplate");
			this.xmldoc.DocumentElement.AppendChild(n);
			incFieldcount();
		}

		public void add(TupleTemplate tupleTemplate){
			XmlNode n = xmldoc.CreateElement("TupleTemplate");
			this.xmldoc.DocumentElement.AppendChild(n);
			increasecount();
		}

		public void add(IMatchable m){
			XmlNode n = XMLTupleHelper.convertFieldToXML(xmldoc, m);
			this.xmldoc.DocumentElement.AppendChild(n);
			incFieldcount();
		}

		public void add(IXMLMatchable m){
			XmlNode n = XMLTupleHelper.convertFieldToXML(xmldoc, m);
			this.xmldoc.DocumentElement.AppendChild(n);
			incFieldcount();
		}
		//----------methods for Anytemplate----------

		public void renameType(ITuple t, string newType){
			XmlNode newNode = ((XMLTuple)t).getXmlDocument().DocumentElement;
			((XmlElement)newNode).SetAttribute("type", newType);
		}
		
		//---------------------------------helper methods
		/// <summary>
		/// matchOnIXMLMatchable wendet das im templateNode gespeicherte
		/// IXMLMatchable-Objekt auf den Inhalt des tupleNode an, der dazu
		/// in ein eigenes XmlDocument geladen wird. Rückgabe ist das Ergebnis
		/// des Matchings.
		/// </summary>
		protected bool matchOnIXMLMatchable(XmlNode templateNode, XmlNode tupleNode){
			IXMLMatchable template = (IXMLMatchable)Datatypes.castToObject(templateNode);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(tupleNode.InnerXml);
			return template.matches(doc);
		}

		/// <summary>
		/// matchOnIMatchable wendet das im templateNode gespeicherte
		/// IMatchable-Objekt auf das aus dem tupleNode gewonnene Objekt an.
		/// Rückgabe ist das Ergebnis des Matchings.
		/// </summary>
		protected bool matchOnIMatchable(XmlNode templateNode, XmlNode tupleNode){
			IMatchable template = (IMatchable)Datatypes.castToObject(templateNode);
			return template.matches(Datatypes.castToObject(tupleNode));
		}

		///compareCount vergleicht die field- und tuplecounts zweier XML-Tupel miteinander auf strikte
		///gleichheit.
		///Das ist gleichbedeutend mit der Mächtigkeit der Knotenmenge, wobei
		///fieldcount für Knoten steht und tuplecount für nicht primitive Knoten (Tuple und Template-Knoten).
		protected bool compareCount(XmlNode fst, XmlNode snd){
			int fieldcount = int.Parse(((XmlElement)fst).GetAttribute("fieldcount"));
			int tuplecount = int.Parse(((XmlElement)fst).GetAttribute("tuplecount"));
			int fieldcount2 = int.Parse(((XmlElement)snd).GetAttribute("fieldcount"));
			int tuplecount2 = int.Parse(((XmlElement)snd).GetAttribute("tuplecount"));
			if(fieldcount == fieldcount2 && tuplecount == tuplecount2){return true;}
			return false;
		}

		/// <summary>
		/// elementNameMatch matcht die qualifizierenden Names von XML-Knoten.
		/// </summary>
		protected string elementNameMatch(XmlNode fst, XmlNode snd){
			if(fst.Name.Equals(snd.Name)){
				return fst.Name;
			}else{
				return UNEQUAL;
			}
		}

		/// <summary>
		/// valueMatch vergleicht die Werte zweier XML-Knoten miteinander.
		/// Sind beide Werte null, wird ein leerer String zurückgegeben.
		/// </summary>
		protected string valueMatch(XmlNode fst, XmlNode snd){
			try{
				if(fst.Value.Equals(snd.Value)){
					return fst.Value;
				}else{
					return UNEQUAL;
				}
			}catch(NullReferenceException){//try catch bloecke sind langsam
				if(fst.Value == null && snd.Value == null){
					return "";
				}else{
					return UNEQUAL;
				}
			}
		}

		/// <summary>
		/// typematch matcht die Typangaben zweier XML-Knoten. Der Typ wird unter einem Attribut
		/// gespeichert. dessen Wert muss identisch sein, damit das Ergebnismatching zutreffen kann.
		/// </summary>
		protected string typematch(XmlNode fst, XmlNode snd){
			string type1 = ((XmlElement)fst).GetAttribute("type");
			string type2 = ((XmlElement)snd).GetAttribute("type");
			if(type1.Equals(type2)){
				if(type1.Equals("soap")){
					return "soap";
				}else{					
					return type1;
				}
			}
			// An IXMLMatchable reads only a field that holds an XML document, an IMatchable only the others.
			if(type1.Equals("IMatchable") && !type2.Equals("XmlDocument")){
				return "IMatchable";
			}
			if(type1.Equals("IXMLMatchable") && type2.Equals("XmlDocument")){
				return "IXMLMatchable";
			}
			return UNEQUAL;
		}

		/// <summary>
		/// tupleTemplatematch prüft, ob der erste Knoten ein Knoten
		/// mit dem Namen "Tuple" ist.
		/// </summary>
		protected bool tupleTemplatematch(XmlNode fst, XmlNode snd){
			if(fst.Name.Equals("Tuple")){
				return true;
			}else{
				return false;
			}
		}

		/// <summary>
		/// entsprechend tupleTemplatematch prüft fieldTemplatematch, ob der
		/// erste Knoten ein Knoten mit dem Namen "Field" ist.
		/// </summary>
		protected bool fieldTemplatematch(XmlNode fst, XmlNode snd){
			if(fst.Name.Equals("Field")){
				return true;
			}else{
				return false;
			}
		}

		/// <summary>
		/// gettuplecount liest den tuplecount aus einem Node aus.
		/// Der Wert des tuplecount entspricht der Anzahl der
		/// Unterknoten die Template Knoten sind und nicht primitive Datentypen
		/// repräsentieren.
		/// </summary>
		protected int gettuplecount(XmlNode node){
			return int.Parse(((XmlElement)node).GetAttribute("tuplecount"));
		}

		/// <summary>
		/// getfieldcount liest den fieldcount aus einem Node aus.
		/// </summary>
		protected int getfieldcount(XmlNode node){
			return int.Parse(((XmlElement)node).GetAttribute("fieldcount"));
		}

		/// <summary>
		/// matchFields dient dazu zwei Knoten anhand ihres Types miteinander
		/// zu vergleichen. Der eigentliche Knotentype wird am xmlsnode als Attribut
		/// gespeichert. Bsp: "&lt;Field type=int&gt;3&lt;/Field&gt;"
		/// </summary>
		protected bool matchFields(XmlNode fstfield, XmlNode sndfield){
			//matching of Fields with Type:
			string fsttype = ((XmlElement)fstfield).GetAttribute("type");
			string sndtype = ((XmlElement)sndfield).GetAttribute("type");
			string result = typematch(fstfield, sndfield);
			if(result.Equals(UNEQUAL)){return false;}
			if(result.Equals("IMatchable")){return matchOnIMatchable(fstfield, sndfield);}
			if(result.Equals("IXMLMatchable")){return matchOnIXMLMatchable(fstfield, sndfield);}
			if(result.Equals("soap")){return soapMatch(fstfield.FirstChild, sndfield.FirstChild);}
			bool valueMatch = ((XmlElement)fstfield).InnerXml.Trim().Equals(((XmlElement)sndfield).InnerXml.Trim());
			if(fsttype.Equals(sndtype)){
				if(valueMatch){
					return true;
				}
			}
			return false;
		}

		protected bool soapMatch(XmlNode fst, XmlNode snd){
			if(fst.ChildNodes.Count != snd.ChildNodes.Count){
				return false;
			}
			IEnumerator templateEnum = fst.ChildNodes.GetEnumerator();
			IEnumerator tupleEnum = snd.ChildNodes.GetEnumerator();
			while(templateEnum.MoveNext() && tupleEnum.MoveNext()){
				XmlNode templateNode = (XmlNode)templateEnum.Current;
				XmlNode tupleNode = (XmlNode)tupleEnum.Current;

				string nameMatch = elementNameMatch(templateNode, tupleNode);
				string valueMatchResult = valueMatch(templateNode, tupleNode);
				if (!nameMatch.Equals(UNEQUAL)&&!valueMatchResult.Equals(UNEQUAL)) {
					if(templateNode.ChildNodes.Count != 0 && !soapMatch(templateNode, tupleNode)){
						return false;
					}
				}else{
					return false;
				}
			}
			return true;
		}

	}
}
