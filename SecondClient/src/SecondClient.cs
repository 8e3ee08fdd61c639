/*
 * Connects to a remote XML tuple space server over .NET Remoting and obtains the space named
 * myTuplespace. It then writes one nested tuple and reads with one nested template in an endless
 * loop. The server URI and the remoting setup both come from the same relative config file.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using Interfaces;
using Helpers;
using XMLTupleSpaceShared;
using MatchingRelations;

namespace SecondClient
{
    class SecondClient
    {
        [STAThread]
        static void Main(string[] args)
        {
            TupleSpaceConfiguraton config = new TupleSpaceConfiguraton("..\\..\\SecondClient.exe.config");
            RemotingConfiguration.Configure("..\\..\\SecondClient.exe.config");

            XMLServer xmlserver = (XMLServer)RemotingServices.Connect(typeof(XMLServer), config.getUri().ToString());

            // When createTSpace returns null, the client connects to the space of the same name
            // instead.
            XMLTupleSpace tupleSpace = xmlserver.createTSpace("myTuplespace");
            if (tupleSpace == null)
                tupleSpace = xmlserver.connectTSpace("myTuplespace");

            Console.WriteLine("SecondClient : TupleSpace aquired, performing actions");
            
            ITuple tuple = new XMLTuple(4);
            tuple.add(new XMLTuple(3.4));
            XMLTemplate template = new DeepTemplate(new FieldTemplate());
            template.add(new DeepTemplate(new SimpleStringMatch("*lo")));
            // This loop has no exit, so the process runs until it is stopped.
            while (true)
            {
                tupleSpace.output(tuple);
                Console.WriteLine("tuple out");
                tupleSpace.input(template);
                Console.WriteLine("template in");

            }
        }
    }
}
