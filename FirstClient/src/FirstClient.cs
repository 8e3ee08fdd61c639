/*
 * Reads the server address from the config file, obtains a remote proxy to the tuple-space server,
 * and creates the space "myTuplespace", connecting to it instead when creation returns null. It
 * then loops endlessly, writing one nested tuple and reading with a two-field template.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using Helpers;
using Interfaces;
using XMLTupleSpaceShared;

namespace FirstClient
{
    class FirstClient
    {
        [STAThread]
        static void Main(string[] args)
        {
            TupleSpaceConfiguraton configuration = new TupleSpaceConfiguraton(@"..\..\FirstClient.exe.config");
            // Registers the channels from the same file before GetObject builds the proxy.
            RemotingConfiguration.Configure(@"..\..\FirstClient.exe.config");
            XMLServer server = (XMLServer)Activator.GetObject(typeof(XMLServer), configuration.getUri().ToString());
            XMLTupleSpace t = server.createTSpace("myTuplespace");
            if (t == null) {
                t = server.connectTSpace("myTuplespace");
            }

            Console.WriteLine("FirstClient : TupleSpace aquired, performing actions");
            ITuple t1 = new XMLTuple(4);
            t1.add(new XMLTuple("hello"));
            
            XMLTemplate template = new DeepTemplate(new FieldTemplate());
            template.add(new DeepTemplate(3.4));
            
            // Never exits; each pass writes t1, then calls input with the template.
            while(true){
                // send tuples and templates to the server
                t.output(t1);
                Console.WriteLine("tuple out");
                t.input(template);
                Console.WriteLine("template in");
            }
        }
    }
}
