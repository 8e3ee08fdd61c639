using Xunit;
using XMLTupleSpaceShared;

namespace XMLTupleSpace.Tests
{
	public class XMLServerTests
	{
		[Fact]
		public void NamedSpacesAreCreatedJoinedAndDestroyed()
		{
			XMLServer server = new XMLServer();
			Assert.NotNull(server.createTSpace("a"));
			Assert.Null(server.createTSpace("a"));
			Assert.NotNull(server.connectTSpace("a"));
			Assert.Null(server.connectTSpace("unknown"));
			server.destroyTupleSpace("a");
			Assert.Null(server.connectTSpace("a"));
			Assert.NotNull(server.createTSpace("a"));
		}
	}
}
