/*
 * Checks each template kind and matcher against the same four tuples in space "t" of an in-process
 * server. The tuples are an XML document, 5, "abc", and 4 with a nested "hello". Read goes through
 * syncReadFromTS and returns the matched tuple's text, which joins nested values, so the pair
 * reads as "4hello". Matches compares a template with a tuple's root element directly. The tests
 * pin down what each kind compares: values at every depth, counts and wildcards, top-level values
 * only, or field and tuple counts.
 */
using System.Xml;
using Interfaces;
using MatchingRelations;
using Xunit;
using XMLTupleSpaceShared;

namespace Tests
{
	public class TemplateTests
	{
		private const string Order = "<order><item qty=\"2\">pen</item></order>";
		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts from these same four
		/// tuples.
		/// </summary>
		private readonly XMLServer server = new XMLServer();

		public TemplateTests()
		{
			server.createTSpace("t");
			// The IField cast selects the constructor taking a field, so the document goes in as
			// one XMLField.
			server.addToTs("t", new XMLTuple((IField)new XMLField(new ExtendedXmlDocument(Order))));
			server.addToTs("t", new XMLTuple(5));
			server.addToTs("t", new XMLTuple("abc"));
			server.addToTs("t", Pair(4, "hello"));
		}

		private static XMLTuple Pair(int i, string s)
		{
			return Pair(i, new XMLTuple(s));
		}

		private static XMLTuple Pair(int i, XMLTuple inner)
		{
			XMLTuple t = new XMLTuple(i);
			t.add(inner);
			return t;
		}

		/// <summary>
		/// The text of the tuple the server reads for the template, or null when none matches.
		/// </summary>
		private string Read(XMLTemplate template)
		{
			// A null result is what the null asserts rely on when nothing matches; Within only
			// guards against the call blocking.
			XMLTuple found = (XMLTuple)ServerFixture.Within(() => server.syncReadFromTS("t", template));
			return found == null ? null : found.getXmlDocument().DocumentElement.InnerText;
		}

		private static bool Matches(XMLTemplate template, XMLTuple tuple)
		{
			return template.matches(tuple.getXmlDocument().DocumentElement);
		}

		[Fact]
		public void DeepTemplateComparesValuesAtEveryDepth()
		{
			Assert.Null(Read(new DeepTemplate(9)));
			Assert.Equal("5", Read(new DeepTemplate(5)));
			// The FieldTemplate wildcard takes the 4, and the nested template must then match
			// "hello"; a TupleTemplate instead accepts any nested tuple.
			XMLTemplate nested = new DeepTemplate(new FieldTemplate());
			nested.add(new DeepTemplate("hello"));
			Assert.Equal("4hello", Read(nested));
			XMLTemplate anyPair = new DeepTemplate(new FieldTemplate());
			anyPair.add(new TupleTemplate());
			Assert.Equal("4hello", Read(anyPair));
			XMLTemplate other = new DeepTemplate(new FieldTemplate());
			other.add(new DeepTemplate("bye"));
			Assert.Null(Read(other));
			XMLTemplate unknown = new DeepTemplate(new FieldTemplate());
			unknown.add(new DeepTemplate("hello"));
			((XmlElement)unknown.getXmlDocument().DocumentElement.LastChild).SetAttribute("type", "XMLTupleSpaceShared.NoSuchTemplate");
			Assert.False(Matches(unknown, Pair(4, "hello")));
		}

		[Fact]
		public void NestedTemplatesMatchTheirOwnTupleByTheirOwnKind()
		{
			XMLTemplate inTuple = new DeepTemplate(4);
			// Wrapping a template in an XMLTuple nests it, and the inner DeepTemplate still
			// compares 7 with 8 by value.
			inTuple.add(new XMLTuple((ITuple)new DeepTemplate(7)));
			Assert.True(Matches(inTuple, Pair(4, new XMLTuple((ITuple)new XMLTuple(7)))));
			Assert.False(Matches(inTuple, Pair(4, new XMLTuple((ITuple)new XMLTuple(8)))));
			XMLTemplate withFlat = new DeepTemplate(new FieldTemplate());
			// The nested FlatTemplate ignores 9 versus "hello" but is expected to reject a nested
			// tuple of two fields.
			withFlat.add(new FlatTemplate(9));
			Assert.True(Matches(withFlat, Pair(4, "hello")));
			XMLTuple twoFields = new XMLTuple(5);
			twoFields.add((IField)new XMLField(6));
			Assert.False(Matches(withFlat, Pair(4, twoFields)));
		}

		[Fact]
		public void MatchersChooseTheirTupleAndSkipFieldsTheyCannotRead()
		{
			// Each matcher should find only the tuple it can read. The wildcard and the type match
			// find "abc". Int32Smaller(10) finds 5 because 5 < 10, while Int32Smaller(5) finds
			// nothing because 5 < 5 is false. XPath finds the document.
			Assert.Equal("abc", Read(new DeepTemplate(new SimpleStringMatch("*bc"))));
			Assert.Equal("abc", Read(new DeepTemplate(new TypeMatch("System.String"))));
			Assert.Equal("5", Read(new DeepTemplate(new Int32Smaller(10))));
			Assert.Null(Read(new DeepTemplate(new Int32Smaller(5))));
			Assert.Equal("pen", Read(new DeepTemplate(new XPathMatch("//item[@qty=2]"))));
			Assert.Null(Read(new DeepTemplate(new XPathMatch("//item[@qty=3]"))));
		}

		[Fact]
		public void XSLMatchNeedsOutput()
		{
			// {0} takes an XPath test; the stylesheet writes "yes" only when it holds, and the
			// match is expected true then and false when nothing is written.
			string style = "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>"
				+ "<xsl:output method='text'/><xsl:template match='/'><xsl:if test='{0}'>yes</xsl:if></xsl:template></xsl:stylesheet>";
			ExtendedXmlDocument order = new ExtendedXmlDocument(Order);
			Assert.True(new XSLMatch(string.Format(style, "//item")).matches(order));
			Assert.False(new XSLMatch(string.Format(style, "//none")).matches(order));
		}

		[Fact]
		public void FlatTemplateComparesCountsAndWildcardsNotValues()
		{
			XMLTemplate template = new FlatTemplate(new FieldTemplate());
			template.add(new TupleTemplate());
			Assert.True(Matches(template, Pair(4, "hello")));
			// Putting the nested tuple first and the field second keeps the counts but swaps the
			// order, which the template is expected to reject.
			XMLTuple tupleFirst = new XMLTuple(new XMLTuple("hello"));
			tupleFirst.add((IField)new XMLField(4));
			Assert.False(Matches(template, tupleFirst));
			// 9 against 5 still matches because the values are not compared.
			Assert.True(Matches(new FlatTemplate(9), new XMLTuple(5)));
		}

		[Fact]
		public void FlatValueTemplateComparesTopLevelValuesOnly()
		{
			Assert.True(Matches(new FlatValueTemplate(5), new XMLTuple(5)));
			Assert.False(Matches(new FlatValueTemplate(9), new XMLTuple(5)));
			XMLTemplate template = new FlatValueTemplate(4);
			// The nested "bye" against "hello" is not compared; only the top-level 4 against 3
			// decides.
			template.add(new FlatValueTemplate("bye"));
			Assert.True(Matches(template, Pair(4, "hello")));
			Assert.False(Matches(template, Pair(3, "hello")));
		}

		[Fact]
		public void FlatTypeAndSizeTemplatesCompareCounts()
		{
			XMLTuple twoFields = new XMLTuple(1);
			twoFields.add((IField)new XMLField(2));
			XMLTemplate type = new FlatTypeTemplate(new FieldTemplate());
			type.add(new FieldTemplate());
			XMLTemplate size = new FlatSizeTemplate(new FieldTemplate());
			size.add(new FieldTemplate());
			// Two wildcard fields match two plain fields but not a field followed by a nested
			// tuple; the size template only counts entries, so the two-entry pair matches and the
			// one-entry 5 does not.
			Assert.True(Matches(type, twoFields));
			Assert.False(Matches(type, Pair(4, "hello")));
			Assert.True(Matches(size, Pair(4, "hello")));
			Assert.False(Matches(size, new XMLTuple(5)));
		}
	}
}
