/*
 * Checks two helpers without a running server. The first reads a client's remoting config into a
 * server name, port and endpoint. The second turns typed strings and SOAP nodes back into objects.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using Helpers;
using Xunit;
using XMLTupleSpaceShared;

namespace Tests
{
	public class HelpersTests
	{
		[Fact]
		public void ConfigurationReadsTheServerUrlOfAClientConfig()
		{
			TupleSpaceConfiguraton config = new TupleSpaceConfiguraton(Path.Combine(ServerFixture.Root, "FirstClient", "FirstClient.exe.config"));
			Assert.Equal("localhost", config.getServerName());
			Assert.Equal(8080, config.getServerPort());
			Assert.Equal("/XMLServer", config.getEndPoint());
			Assert.Equal("tcp://localhost:8080", config.getFullServerString());
			string guid = config.createGUID();
			Assert.StartsWith("tcp://localhost:8080/XMLServer:", guid);
			// Guid.Parse throws, failing the test, unless the text after the last colon is a valid
			// GUID; the last colon is used because the URL before it has colons of its own.
			Guid.Parse(guid.Substring(guid.LastIndexOf(':') + 1));
		}

		[Fact]
		public void CastToObjectRestoresTypedValuesAndSoapObjects()
		{
			Assert.Equal(7L, Datatypes.castToObject("System.Int64", "7"));
			XmlNode soap = XMLTupleHelper.buildSoapNode(new ExtendedXmlDocument(), new Version(1, 2));
			Assert.Equal(new Version(1, 2), Datatypes.castToObject(soap));
			XmlNode uri = XMLTupleHelper.buildSoapNode(new ExtendedXmlDocument(), new Uri("http://localhost/"));
			// Unlike the Version above, a SOAP node built from a Uri is expected to throw
			// SerializationException when cast back.
			Assert.Throws<SerializationException>(() => Datatypes.castToObject(uri));
		}
	}
}
