using System.Diagnostics;
using Xunit;

namespace Tests
{
	[Collection("server")]
	public class ProgramTests
	{
		[Fact]
		public void BothClientsTakeEachOthersTuplesThroughTheServer()
		{
			Process first = ServerFixture.Start("002_FirstClient", "FirstClient");
			Process second = ServerFixture.Start("004_SecondClient", "SecondClient");
			try
			{
				Assert.Equal(2, ServerFixture.Within(() => TakesSeen(first)));
				Assert.Equal(2, ServerFixture.Within(() => TakesSeen(second)));
			}
			finally
			{
				first.Kill();
				second.Kill();
			}
		}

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
	}
}
