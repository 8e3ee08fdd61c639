using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Starts the built server program the way the README does, and a tcp channel for this process.
	/// </summary>
	public class ServerFixture : IDisposable
	{
		public const string Url = "tcp://localhost:8080/XMLServer";
		private readonly Process server;

		public ServerFixture()
		{
			// Like the clients' channel: a tuple's fields are handed to the server by reference.
			Hashtable channel = new Hashtable { { "port", 0 }, { "bindTo", "127.0.0.1" }, { "machineName", "localhost" } };
			ChannelServices.RegisterChannel(new TcpChannel(channel, null, null), false);
			server = Start("XMLTupleSpaceServer", "XMLTupleSpaceServer");
			Assert.StartsWith("XMLTupleSpaceServer", server.StandardOutput.ReadLine());
		}

		/// <summary>
		/// The checkout's root, three levels above tests/bin/Debug.
		/// </summary>
		public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", ".."));

		public static Process Start(string folder, string name)
		{
			ProcessStartInfo info = new ProcessStartInfo("mono", name + ".exe");
			info.WorkingDirectory = Path.Combine(Root, folder, "bin", "Debug");
			info.EnvironmentVariables["MONO_IOMAP"] = "all";
			info.UseShellExecute = false;
			info.RedirectStandardInput = true;
			info.RedirectStandardOutput = true;
			return Process.Start(info);
		}

		/// <summary>
		/// Runs a call that blocks until a tuple is found, and fails the test when none comes.
		/// </summary>
		public static T Within<T>(Func<T> call)
		{
			Task<T> task = Task.Run(call);
			Assert.True(task.Wait(60000), "no answer within a minute");
			return task.Result;
		}

		public void Dispose()
		{
			server.Kill();
			server.WaitForExit();
		}
	}

	[CollectionDefinition("server")]
	public class ServerCollection : ICollectionFixture<ServerFixture>
	{
	}
}
