namespace XMLTupleSpaceShared
{
	using System;
	using System.Collections;
	using System.Runtime.CompilerServices;
	using System.Xml;
	using Interfaces;
	using Helpers;

	public class XMLServer : System.MarshalByRefObject
	{
		
		/// <summary>
		/// Holds every XMLTupleBucket; names are kept unique only by createTSpace.
		/// </summary>
		private ArrayList tuplespaces = new ArrayList() ;


		public XMLServer()
		{
		}

		// This is for debugging purposes only.
		public void toString(string tbucket)
		{
			IEnumerator enumerate = tuplespaces.GetEnumerator();

			while (enumerate.MoveNext()) 
			{
				XMLTupleBucket bucket = (XMLTupleBucket)enumerate.Current;

				if (bucket.Name.Equals(tbucket))
				{
					Console.WriteLine("Server contains : " + bucket.ToString() );
				}
			}
		}


		/// <summary>
		/// When creating, the code checks within the array of tuplespaces
		/// if that tuplespace already exists. If it does, it doesnt create
		/// a new one and returns null.
		/// </summary>
		/// <param name="tsName"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public XMLTupleSpace createTSpace(string tsName)
		{
			// Under Mono a call over the channel does not take the attribute's lock, so the check
			// and the add take it here.
			lock (this)
			{
				if (!exists(tsName))
				{
					tuplespaces.Add(new XMLTupleBucket(tsName));

					XMLTupleSpace xtuplespace = new XMLTupleSpace(tsName, this);

					return xtuplespace;
				}
				return null;
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public XMLTupleSpace connectTSpace(string tsName)
		{
			if (exists(tsName)) 
			{
				XMLTupleSpace xtuplespace = new XMLTupleSpace(tsName, this);

				return xtuplespace;
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		private bool exists(string tsName) 
		{
			IEnumerator enumerate = tuplespaces.GetEnumerator();

			// check all elements within the tuplespaces list to see whether
			// the tuplespace already exists.
			while (enumerate.MoveNext())
			{
				XMLTupleBucket next = (XMLTupleBucket) enumerate.Current;

				if (next.Name.Equals(tsName))
				{
					return true;
				}
			}			
			return false;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void destroyTupleSpace(string tsName)
		{
			IEnumerator enumerate = tuplespaces.GetEnumerator();

			while (enumerate.MoveNext())
			{
				XMLTupleBucket bucket = (XMLTupleBucket) enumerate.Current;

				if (bucket.Name.Equals(tsName))
				{
					// Breaking straight after Remove is required, because changing the list would
					// invalidate the enumerator.
					tuplespaces.Remove(bucket);
					break;
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void addToTs(string tsName, ITuple t)
		{
			IEnumerator enumerate = tuplespaces.GetEnumerator();
			
			while (enumerate.MoveNext())
			{
				XMLTupleBucket bucket = (XMLTupleBucket) enumerate.Current;

				if (bucket.Name.Equals(tsName))
				{
					// Every bucket with this name receives the tuple.
					bucket.add(t);
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void addToTs(string tsName, XMLTemplate t)
		{
			IEnumerator enumerate = tuplespaces.GetEnumerator();
			
			while (enumerate.MoveNext())
			{
				XMLTupleBucket bucket = (XMLTupleBucket) enumerate.Current;

				if (bucket.Name.Equals(tsName))
				{
					bucket.add(t);
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public ITuple syncRemove(string tsName, ITuple t)
		{
			// deep matching of the template.
			ITuple result = syncRemove(tsName, new DeepTemplate(t)) ;

			return result;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public ITuple syncReadFromTS(string tsName, ITuple t)
		{
			// deep matching of the template
			ITuple result = syncReadFromTS(tsName, new DeepTemplate(t)) ;

			return result;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public ITuple syncReadFromTS(string tsName, XMLTemplate t)
		{
			IEnumerator enumerate = tuplespaces.GetEnumerator();

			while (enumerate.MoveNext())
			{
				XMLTupleBucket bucket = (XMLTupleBucket) enumerate.Current;

				if (bucket.Name.Equals(tsName))
				{
					// The count filter only narrows the candidates; matches then decides, and the
					// first match in document order wins.
					XmlNodeList nodes = XMLTupleHandler.findTuples(bucket.getTupleBucket(), t);

					foreach (XmlNode node in nodes)
					{
						if (t.matches(node))
						{
							// when returning we need to make shure to return it as a new
							// object, a copy of the original. Just like the remove method.
							XMLTuple temp = new XMLTuple();

							// A copy is returned so the caller cannot change the node stored in
							// the bucket.
							temp.getXmlDocument().LoadXml(node.OuterXml);

							return temp;
						}
					}
					return null;
				}
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public ITuple syncRemove(string tsName, XMLTemplate t)
		{
			IEnumerator enumerate = tuplespaces.GetEnumerator();

			while (enumerate.MoveNext())
			{
				XMLTupleBucket bucket = (XMLTupleBucket) enumerate.Current;

				if (bucket.Name.Equals(tsName))
				{
					XmlNodeList nodes = XMLTupleHandler.findTuples(bucket.getTupleBucket(), t);

					foreach (XmlNode node in nodes)
					{
						if (t.matches(node))
						{
							ITuple result = bucket.remove(node);
							return result;
						}
					}
					return null;
				}
			}
			return null;
		}
	}
}
