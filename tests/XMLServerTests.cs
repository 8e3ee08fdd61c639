/*
 * Checks how the server keeps its named spaces and how it behaves under concurrency. In process,
 * it creates, joins, dumps and destroys spaces. It races remote creates of one name and runs two
 * threads that take each other's tuples.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Interfaces;
using Xunit;
using XMLTupleSpaceShared;

namespace Tests
{
	[Collection("server")]
	public class XMLServerTests
	{
		[Fact]
		public void NamedSpacesAreCreatedJoinedAndDestroyed()
		{
			XMLServer server = new XMLServer();
			Assert.NotNull(server.createTSpace("a"));
			// A second create of an existing name returns null, which the remote race below uses
			// to count winners.
			Assert.Null(server.createTSpace("a"));
			Assert.NotNull(server.connectTSpace("a"));
			Assert.Null(server.connectTSpace("unknown"));
			server.addToTs("a", new XMLTuple("kept"));
			StringWriter dump = new StringWriter();
			TextWriter console = Console.Out;
			// toString prints to the console, so output is redirected to a writer and restored
			// before the assert.
			Console.SetOut(dump);
			server.toString("a");
			Console.SetOut(console);
			Assert.Contains("value = kept", dump.ToString());
			server.destroyTupleSpace("a");
			Assert.Null(server.connectTSpace("a"));
			// Once destroyed, the name can be created again.
			Assert.NotNull(server.createTSpace("a"));
			XMLTupleBucket bucket = new XMLTupleBucket("b");
			XMLTuple tuple = new XMLTuple("kept");
			bucket.add(tuple);
			Assert.Equal("kept", ((XMLTuple)bucket.remove(tuple)).getXmlDocument().DocumentElement.InnerText);
			// Removing a tuple that is already gone gives null.
			Assert.Null(bucket.remove(tuple));
		}

		[Fact]
		public void ClientsCreatingOneNameAtOnceOverTheChannelGetOneSpace()
		{
			// Through the proxy, the creates reach the server process instead of a local instance.
			XMLServer server = (XMLServer)Activator.GetObject(typeof(XMLServer), ServerFixture.Url);
			for (int round = 0; round < 20; round++)
			{
				string name = "together" + round;
				Task<XMLTupleSpace>[] creates = new Task<XMLTupleSpace>[4];
				for (int i = 0; i < creates.Length; i++)
					creates[i] = Task.Run(() => server.createTSpace(name));
				// Exactly one of the four creates must get a space in each round; twenty rounds
				// with fresh names give the race more chances to show.
				Assert.Single(creates, create => ServerFixture.Within(() => create.Result) != null);
			}
		}

		[Fact]
		public void ConcurrentTakesLoseNoTuple()
		{
			XMLServer server = new XMLServer();
			server.createTSpace("ts");
			Task<int> a = Task.Run(() => PutAndTake(server, "a", "b"));
			Task<int> b = Task.Run(() => PutAndTake(server, "b", "a"));
			// Each side must finish all 3000 rounds; a lost tuple would leave the other side
			// polling until its deadline and stopping early.
			Assert.Equal(3000, a.Result);
			Assert.Equal(3000, b.Result);
		}

		/// <summary>
		/// Puts its own tuple and takes the other's, round after round; counts the rounds that got one.
		/// </summary>
		private static int PutAndTake(XMLServer server, string own, string other)
		{
			// The template is expected to match the tuples the other side puts.
			XMLTemplate template = new DeepTemplate((ITuple)new XMLTuple(other));
			DateTime deadline = DateTime.Now.AddMinutes(1);
			int rounds = 0;
			for (; rounds < 3000; rounds++)
			{
				server.addToTs("ts", new XMLTuple(own));
				ITuple taken;
				// syncRemove returns null when nothing matches, so this polls and yields until a
				// tuple arrives or the one-minute deadline passes.
				while ((taken = server.syncRemove("ts", template)) == null && DateTime.Now < deadline)
					Thread.Yield();
				// Breaking leaves rounds below 3000, which fails the caller's assertion.
				if (taken == null)
					break;
			}
			return rounds;
		}
	}
}
