/*
 * Runs end-to-end checks against the server process that the shared fixture starts. It covers two
 * client programs exchanging tuples, a space reached again through the URL of a handed-out handle,
 * and a space object built straight from the server URL. The "server" collection makes the
 * fixture's channel and server exist before any remote call.
 */
using System;
using System.Diagnostics;
using Helpers;
using Interfaces;
using Xunit;
using XMLTupleSpaceShared;

namespace Tests
{
	[Collection("server")]
	public class ProgramTests
	{
		[Fact]
		public void BothClientsTakeEachOthersTuplesThroughTheServer()
		{
			Process first = ServerFixture.Start("FirstClient", "FirstClient");
			Process second = ServerFixture.Start("SecondClient", "SecondClient");
			try
			{
				// Each client is expected to print "template in" twice; Within fails the test
				// after a minute rather than hanging on ReadLine.
				Assert.Equal(2, ServerFixture.Within(() => TakesSeen(first)));
				Assert.Equal(2, ServerFixture.Within(() => TakesSeen(second)));
			}
			finally
			{
				// Killing the clients in finally keeps them from outliving a failed assertion.
				first.Kill();
				second.Kill();
			}
		}

		/// <summary>
		/// Stops at two such lines or at the end of the stream, so it never waits on output that
		/// will not come.
		/// </summary>
		private static int TakesSeen(Process client)
		{
			int takes = 0;
			string line;
			while (takes < 2 && (line = client.StandardOutput.ReadLine()) != null)
			{
				if (line == "template in")
					takes++;
			}
			return takes;
		}

		[Fact]
		public void UrlOfAHandedOutSpaceReachesThatSpace()
		{
			XMLServer server = (XMLServer)Activator.GetObject(typeof(XMLServer), ServerFixture.Url);
			server.createTSpace("docs");
			XMLTupleSpace handle = server.connectTSpace("docs");
			string url = RemotingIDHelper.GetURLForObject(handle);
			XMLTupleSpace again = (XMLTupleSpace)Activator.GetObject(typeof(XMLTupleSpace), url);
			handle.output(new XMLTuple("doc"));
			// A read through the second proxy finds the tuple put through the first, so both reach
			// one space.
			Assert.NotNull(ServerFixture.Within(() => again.read(new DeepTemplate("doc"))));
		}

		[Fact]
		public void SpaceBuiltFromTheServerUrlPutsReadsAndTakes()
		{
			XMLServer server = (XMLServer)Activator.GetObject(typeof(XMLServer), ServerFixture.Url);
			server.createTSpace("rw");
			XMLTupleSpace space = new XMLTupleSpace("rw", ServerFixture.Url);
			space.output(new XMLTuple(1));
			space.output(new XMLTuple("two"));
			Assert.Equal("1", Text(ServerFixture.Within(() => space.read(new DeepTemplate(1)))));
			Assert.Equal("1", Text(ServerFixture.Within(() => space.input(new DeepTemplate(1)))));
			// A plain XMLTuple serves as the template here.
			Assert.Equal("two", Text(ServerFixture.Within(() => space.input(new XMLTuple("two")))));
			// After both takes the space holds neither tuple, so a direct synchronous read returns
			// null.
			Assert.Null(server.syncReadFromTS("rw", new DeepTemplate(1)));
			Assert.Null(server.syncReadFromTS("rw", new DeepTemplate("two")));
			// Nothing listens on port 1, so the first remote call is expected to throw.
			Assert.ThrowsAny<Exception>(() => new XMLTupleSpace("rw", "tcp://localhost:1/XMLServer").output(new XMLTuple(1)));
		}

		private static string Text(ITuple tuple)
		{
			return ((XMLTuple)tuple).getXmlDocument().DocumentElement.InnerText;
		}
	}
}
