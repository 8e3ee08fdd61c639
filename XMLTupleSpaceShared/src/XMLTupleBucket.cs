using System;
using System.Xml;
using System.Text;
using System.Xml.Serialization;
using Interfaces;

namespace XMLTupleSpaceShared
{
	/// <summary>
	/// XMLTupleBucket is the container or bucket class for the XML TupleSpace Implementation.
	/// 
	/// I had great issues returning a proper class remotely, so I did the same thing with an XMLDocument 
	/// and used the ExtendedXmlDocument to return it.
	/// </summary>
	public class XMLTupleBucket : System.MarshalByRefObject, Interfaces.ITupleBucket
	{
		private ExtendedXmlDocument bucket;
		        
		private string bucketname = "Defaultname";

		/// <summary>
		/// Counts the next tuple number; it starts at 1 because increasecount writes it before
		/// adding one.
		/// </summary>
		private int tuplecount = 1;
		public XMLTupleBucket(string str) 
		{
			bucketname = str;

			bucket = XMLTupleHelper.createRootDocumentforBucket();
		}

		public string Name
		{
			get {return bucketname;}
			set {bucketname = value;}
		}

		// Add implementation
		public void add(ITuple t)
		{
			// The node is created by the bucket document itself so it can be appended without
			// importing.
			XmlNode n = XMLTupleHelper.convertToXML(bucket, t);

			bucket.DocumentElement.AppendChild(n);

			increasecount();
		}

		public void add(XMLTemplate t)
		{
			XmlNode n = XMLTupleHelper.convertToXML(bucket, t);

			bucket.DocumentElement.AppendChild(n);

			increasecount();
		}

		// Remove implementation
		public ITuple remove(Interfaces.ITuple t)
		{
			// the bucket holds its own copy of the tuple: the first node with the
			// same XML is the one we want to remove.
			string xml = XMLTupleHelper.convertToXML(bucket, t).OuterXml;
			foreach (XmlNode toBeRemoved in bucket.DocumentElement.ChildNodes)
			{
				if (toBeRemoved.OuterXml.Equals(xml))
				{
					return remove(toBeRemoved);
				}
			}
			return null;
		}

		public ITuple remove(XmlNode n) 
		{
			// create a copy of the tuple we want to remove
			XMLTuple temp = new XMLTuple();
			// The copy is taken before removal so the returned tuple does not depend on the
			// removed node.
			temp.getXmlDocument().LoadXml(n.OuterXml);

			// remove the actual node from the TupleSpace withing the bucket
			try
			{
				this.bucket.DocumentElement.RemoveChild(n);
			}
			catch (ArgumentException)
			{
				// if the node does not exist within the doc, return null.
				return null;
			}

			decreasecount();

			// return the removed node
			return temp;

		}

		public ITuple remove(int i)
		{

			return null;
		}

		private void decreasecount()
		{
			// The attribute and the field both drop by one. After three adds the field is 4 and
			// the attribute 3; after one remove they are 3 and 2.
			int tc  = int.Parse(bucket.DocumentElement.GetAttribute("tuplecount"));
			tc--;
			bucket.DocumentElement.SetAttribute("tuplecount", tc.ToString());
			tuplecount--;
		}
	
		private void increasecount()
		{
			// Writes the count before adding one, so after the first add the attribute is 1 and
			// the field 2.
			bucket.DocumentElement.SetAttribute("tuplecount", tuplecount.ToString());
			tuplecount++;
		}

		override public string ToString()
		{
			XMLPrinter printer = new XMLPrinter();

			return printer.printXML(this.bucket.ChildNodes);
		}


		public void writeToFile(string name)
		{
			bucket.writeToFile(name);
		}

		public ExtendedXmlDocument getTupleBucket()
		{
			return bucket;
		}

	}
}
