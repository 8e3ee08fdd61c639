using System;
using System.Threading;
using Interfaces;
using System.Xml.Serialization;

namespace XMLTupleSpaceShared
{
	/// <summary>
	/// Client handle to one named space on a remote XMLServer; every call passes myName so the
	/// server knows which space to act on.
	/// </summary>
	public class XMLTupleSpace: MarshalByRefObject
	{
	
		private XMLServer tsServer;
		private String myName="";
		private String server="";
		
		public XMLTupleSpace(String str, String servername)
		{
			myName = str;
			server = servername;
			// Activator.GetObject only builds a remoting proxy; an unreachable URL surfaces on the
			// first server call, not here.
			tsServer = (XMLServer) Activator.GetObject(typeof(XMLServer),servername);
		}

		public XMLTupleSpace(String str, String servername , XMLServer server)
		{
			myName = str;
			this.server = servername;
			tsServer = server;
		}

		public XMLTupleSpace(String tsName, XMLServer server )
		{
			myName = tsName;
			tsServer = server;
		}
		
		//Adds a tuple to the tuple space
		public void output(ITuple t)
		{
			// A failure reaches the caller, who then knows the tuple was not stored.
			tsServer.addToTs(myName,t);
		}

		//Complies with Linda Semantics
		//Blocking operation - will wait till we find the desired tuple
		public ITuple input(ITuple t)
		{
			//create a deep template from the supplied tuple 
			return input(new DeepTemplate(t));
		}


		public ITuple input(XMLTemplate template)
		{
			bool blnTupleFound = false; 
			ITuple found = null;
			while(!blnTupleFound)
			{
				//check whether the server has the tuple
				found = tsServer.syncRemove(myName,template);
				if(found == null)
				{
					// A null reply means no match yet; the loop never ends until one appears, each
					// miss costing three seconds plus a round trip.
					Thread.Sleep(3000);
				}
				else
				{
					blnTupleFound = true; 
				}
			}
			return found;
		}


		// Read operation
		public ITuple read(XMLTemplate template)
		{
			bool blnTupleFound = false;
			ITuple found = null;
			while(!blnTupleFound)
			{
				//check whether the server has the tuple
				found = tsServer.syncReadFromTS(myName,template);
				if(found == null)
				{
					Thread.Sleep(3000);
				}
				else
				{
					//tuple found .... terminate the loop				
					blnTupleFound = true; 
				}
			}
			return found;
		}
	}
}
