/*
 * An XmlDocument that is serialized as its OuterXml string and rebuilt with LoadXml. XmlResolver
 * is set to null before loading, so external resources are not resolved.
 */
using System;
using System.Xml;
using System.Runtime.Serialization;

namespace XMLTupleSpaceShared{
	[Serializable]
	public class ExtendedXmlDocument : XmlDocument, ISerializable{
		public ExtendedXmlDocument() : base(){}

		public ExtendedXmlDocument(string xmlrep) : base(){
			this.XmlResolver = null;
			this.LoadXml(xmlrep);
		}

		public void writeToFile(string name){
			XmlTextWriter xmlWriter = new XmlTextWriter(name, System.Text.Encoding.UTF8);
			try{
				this.Save(xmlWriter);
				xmlWriter.Flush();
			}finally{
				// Closed in finally, so the file is released even when Save throws.
				xmlWriter.Close();
			}
		}
		#region ISerializable Members
		public ExtendedXmlDocument(SerializationInfo info, StreamingContext ctxt) : base(){
			string stringRep = (string)info.GetValue("StringRepresentation", typeof(string));
			this.XmlResolver = null;
			LoadXml(stringRep);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext ctxt){
			string rep = OuterXml;//painfully slow way
			info.AddValue("StringRepresentation", rep);
		}
		#endregion
	}
}
