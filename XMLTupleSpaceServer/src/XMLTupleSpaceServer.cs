using System;
using System.Runtime.Remoting;
using System.Threading;

namespace XMLTupleSpaceServer
{
    class XMLTupleSpaceServer
    {
        [STAThread]
        static void Main(string[] args)
        {
            // The config registers XMLServer as a wellknown Singleton on its tcp channel; it is
            // resolved against the working directory, like the clients' configs.
            RemotingConfiguration.Configure(@"..\..\XMLTupleSpaceServer.exe.config");
            Console.WriteLine("XMLTupleSpaceServer : serving XMLServer, stop it to end");
            // Serves until the process is stopped; it reads no input.
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
