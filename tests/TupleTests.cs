/*
 * Builds one tuple holding an int, a nested tuple, an object and an XML document. It then checks
 * how those entries are stored, split into fields and tuples, printed, imported from a node and
 * written to a file.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using Interfaces;
using Xunit;
using XMLTupleSpaceShared;

namespace Tests
{
	public class TupleTests
	{
		[Fact]
		public void TupleHoldsPrimitivesTuplesObjectsAndDocuments()
		{
			ExtendedXmlDocument doc = new ExtendedXmlDocument("<order><item>pen</item></order>");
			XMLTuple tuple = new XMLTuple(4);
			tuple.add(new XMLTuple("hello"));
			// A Version is neither a primitive nor a tuple, yet it reads back equal through
			// getObject.
			tuple.add(new Version(1, 2));
			tuple.add((IField)new XMLField(doc));

			ArrayList entries = tuple.getEntries();
			Assert.Equal(4, entries.Count);
			// Entries keep the order they were added in, and a primitive records its CLR type
			// name.
			Assert.Equal("System.Int32", ((XMLField)entries[0]).Type);
			Assert.Equal(4, ((XMLField)entries[0]).getObject());
			Assert.Equal("hello", ((XMLTuple)entries[1]).getXmlDocument().DocumentElement.InnerText);
			Assert.Equal(new Version(1, 2), ((XMLField)entries[2]).getObject());
			Assert.Equal("XmlDocument", ((XMLField)entries[3]).Type);
			// A document field reports the type "XmlDocument", and its FieldValue is the root's
			// outer XML as a string.
			Assert.Equal(doc.DocumentElement.OuterXml, ((XMLField)entries[3]).FieldValue);
			// Three fields and one tuple make up the four entries.
			Assert.Equal(3, tuple.getFields().Count);
			Assert.Single(tuple.getTuples());
			Assert.Contains("value = hello", tuple.ToString());
			XMLTuple imported = new XMLTuple();
			// Importing only the first child node, the field 4, gives a tuple whose text is "4".
			imported.importXMLTuple(tuple.getXmlDocument().DocumentElement.FirstChild);
			Assert.Equal("4", imported.getXmlDocument().DocumentElement.InnerText);
			// A null value is expected to throw NullReferenceException.
			Assert.Throws<NullReferenceException>(() => new XMLTuple((object)null));

			string file = Path.GetTempFileName();
			tuple.writeToFile(file);
			XmlDocument written = new XmlDocument();
			written.Load(file);
			File.Delete(file);
			// The written file holds the same root XML as the tuple's document.
			Assert.Equal(tuple.getXmlDocument().DocumentElement.OuterXml, written.DocumentElement.OuterXml);
		}
	}
}
