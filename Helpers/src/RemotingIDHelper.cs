/*
 * Builds a URL for a remoting object from its ObjRef's first channel URI and object URI, or
 * returns the bare object URI when no ObjRef comes back.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;

namespace Helpers
{
	/// <summary>
	/// Helper to handle remoting URIs.
	/// </summary>
	public class RemotingIDHelper
	{
		public static string GetURLForObject(MarshalByRefObject obj)
		{
			try
			{
				//Get object reference for the type passed in
				ObjRef objReference = RemotingServices.GetObjRefForProxy(obj);

				if (objReference != null)
				{
					foreach (object chData in objReference.ChannelInfo.ChannelData)
					{
						ChannelDataStore store = chData as ChannelDataStore;

						if (store != null)
							return (store.ChannelUris[0].TrimEnd('/') + "/" + objReference.URI.TrimStart('/'));
					}
				}
				else
				{
					return RemotingServices.GetObjectUri(obj);
				}

			}
			catch (Exception ex)
			{
				// Errors are printed and null returned, as when no ChannelDataStore is found.
				Console.WriteLine("Could not get URL: {0}", ex);
			}

			return null;
		}
	}
}
