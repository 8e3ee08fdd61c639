/*
 * Classifies runtime values as listed primitives, tuples, templates or other objects, and turns
 * stored field values back into objects. castToObject(XmlNode) reads an element's type attribute
 * and its value from storedValue. It then parses the listed System types from text and hands any
 * other type to deserializeObject, which reads the text as a SOAP stream through
 * PlainTypeSelector.
 */
using System;
using System.Runtime.Serialization.Formatters.Soap;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Serialization;

namespace Helpers
{
	public class Datatypes
	{
		public static bool isPrimitive(object obj)
		{
			// Matches the full type name, so String counts as primitive here; a null obj throws
			// NullReferenceException.
			switch( obj.GetType().ToString() )
			{
				case "System.Byte":	return true;
				case "System.SByte":	return true;
				case "System.Int16":	return true;
				case "System.Int32":	return true;
				case "System.Int64":	return true;
				case "System.UInt16":	return true;
				case "System.UInt32":	return true;
				case "System.UInt64":	return true;
				case "System.Single":	return true;
				case "System.Double":	return true;
				case "System.Boolean":	return true;
				case "System.Char":	return true;
				case "System.Decimal":	return true;
				case "System.IntPtr":	return true;
				case "System.UIntPtr":	return true;
				case "System.String":	return true;
				default: return false;
			}
		}

		public static object castToObject(string type, string val)
		{
			// Parse uses the current culture and throws FormatException or OverflowException on
			// bad text; for example ("System.Int32", "42") gives a boxed 42, while
			// ("System.Int16", "40000") overflows.
			switch( type )
			{
				case "System.Byte":	return Byte.Parse( val );
				case "System.SByte":	return SByte.Parse( val );
				case "System.Int16":	return Int16.Parse( val );
				case "System.Int32":	return Int32.Parse( val );
				case "System.Int64":	return Int64.Parse( val );
				case "System.UInt16":	return UInt16.Parse( val );
				case "System.UInt32":	return UInt32.Parse( val );
				case "System.UInt64":	return UInt64.Parse( val );
				case "System.Single":	return Single.Parse( val );
				case "System.Double":	return Double.Parse( val );
				case "System.Boolean":	return Boolean.Parse( val );
				case "System.Char":	return Char.Parse( val );
				case "System.Decimal":	return Decimal.Parse( val );
				// The pointer is built from a 64-bit value, which throws OverflowException in a
				// 32-bit process when it does not fit.
				case "System.IntPtr":	return new IntPtr(Int64.Parse( val ));
				case "System.UIntPtr":	return new UIntPtr(UInt64.Parse( val ));
				case "System.String":	return val;
			}

			// Any other type name, an empty one included, is read as SOAP-serialized XML.
			return deserializeObject( val );
		}

		public static object castToObject(XmlNode n)
		{
			// Throws InvalidCastException unless n is an element; a missing type attribute yields
			// an empty string.
			string type = ((XmlElement)n).GetAttribute("type");
			return castToObject( type, storedValue(n) );
		}

		/// <summary>
		/// The value a field node holds: the System types above are stored as text, every other type as XML.
		/// </summary>
		public static string storedValue(XmlNode n)
		{
			return ((XmlElement)n).GetAttribute("type").StartsWith("System.") ? n.InnerText : n.InnerXml;
		}
		
		public static object deserializeObject(string s)
		{
			SoapFormatter sf = new SoapFormatter(); 
			sf.SurrogateSelector = new PlainTypeSelector();
			
			MemoryStream ms = new MemoryStream(); 
			StreamWriter writer = new StreamWriter(ms); 
			writer.Write(s); 
			writer.Flush(); 
			ms.Flush(); 
			// Rewinds after flushing, since writing leaves the position at the end and the
			// formatter reads from the current position.
			ms.Position = 0;

			return sf.Deserialize(ms);
		}

		/// <summary>
		/// Is asked for every type the SoapFormatter builds, and refuses a type with its own
		/// deserialization code (ISerializable, among them delegates and remote references).
		/// </summary>
		private class PlainTypeSelector : SurrogateSelector
		{
			public override ISerializationSurrogate GetSurrogate(Type type, StreamingContext context, out ISurrogateSelector selector)
			{
				if( typeof(ISerializable).IsAssignableFrom(type) ) { throw new SerializationException("Type not allowed: " + type); }
				return base.GetSurrogate(type, context, out selector);
			}
		}

		public static bool isXMLTuple(object obj)
		{
			// Exact name match, so a subclass of the tuple type does not count.
			if( obj.GetType().ToString().Equals( "XMLTupleSpaceShared.XMLTuple" ) ) { return true; }
			else return false;
		}

		public static bool isXMLTemplate(object obj)
		{
			// Only the direct base type is checked, so the template class itself or a deeper
			// subclass does not match.
			if( obj.GetType().BaseType.ToString().Equals( "XMLTupleSpaceShared.XMLTemplate" ) ) { return true; }
			else return false;
		}

		public static bool isObject(object obj)
		{
			return !isXMLTuple(obj) && !isPrimitive(obj) && !isXMLTemplate(obj);
		}
	}
}
