/*
 * Matches a tuple's XML against a template, recursing into nested tuples. Once the root fieldcount
 * and tuplecount attributes agree, child nodes are paired in document order and each pair is
 * judged by its element names. Tuple pairs are walked by deepmatch, Field pairs are compared by
 * type and content through matchFields, and FieldTemplate or TupleTemplate placeholders only need
 * a Field or Tuple node in the same place. A nested Template node names its template class in its
 * type attribute; that class is loaded, and if it differs from this one, its own match decides the
 * pair.
 */
using System;
using System.Collections;
using System.Xml;
using Interfaces;
using System.Reflection;

namespace XMLTupleSpaceShared
{
  [Serializable]
  public class DeepTemplate : XMLTemplate{

		/// <summary>
		/// Every constructor forwards to the XMLTemplate constructor with the same parameter. The
		/// ITuple overload copies the tuple's root element, the parameterless one adds nothing, and
		/// the others add the value as the first entry.
		/// </summary>
		public DeepTemplate() : base(){}

		//------------------------Templates---------------------
		public DeepTemplate(FieldTemplate fieldTemplate) : base(fieldTemplate){}

		public DeepTemplate(TupleTemplate tupleTemplate) : base(tupleTemplate){}

		
		public DeepTemplate(int i) : base(i){}

		public DeepTemplate(byte b) : base(b){}

		public DeepTemplate(sbyte sb) : base(sb){}

		public DeepTemplate(short s) : base(s){}

		public DeepTemplate(long l) : base(l){}

		public DeepTemplate(float f) : base(f){}

		public DeepTemplate(double d) : base(d){}
		
		public DeepTemplate(char c) : base(c){}

		public DeepTemplate(string s) : base(s){}

		public DeepTemplate(XMLTemplate t) : base(t){}

		public DeepTemplate(IMatchable m) : base(m){}

		public DeepTemplate(IXMLMatchable m) : base(m){}
		
		public DeepTemplate(object o) : base(o){}

		public DeepTemplate(ITuple t) : base(t){}

		public DeepTemplate(IField f) : base(f){}
		//--------------------------match---------------------------
		public override bool matches(XmlNode xmldoc){
			return match(this.getXmlDocument().DocumentElement, xmldoc);
		}

		public override bool match(XmlNode templatenode, XmlNode tuplenode){
			bool result = true;
			IEnumerator templateEnum = templatenode.ChildNodes.GetEnumerator();
			IEnumerator tupleEnum = tuplenode.ChildNodes.GetEnumerator();

			if(!this.compareCount(templatenode, tuplenode)){
				return false;
			}else
				while(tupleEnum.MoveNext() && templateEnum.MoveNext()){
					if(this.elementNameMatch((XmlNode)templateEnum.Current, (XmlNode)tupleEnum.Current).Equals("Tuple")){
						result = result && deepmatch((XmlNode)templateEnum.Current, (XmlNode)tupleEnum.Current);
						if(!result){
							break;
						}
					}else if(((XmlNode)templateEnum.Current).Name.Equals("Template")){
						string type = ((XmlElement)templateEnum.Current).GetAttribute("type");
						// The text before the last dot is used as the assembly name, so type
						// "Shapes.FlatTemplate" gives assembly "Shapes". A type without a dot
						// makes LastIndexOf return -1, and Substring then throws outside the try.
						string typeUntilLastPt = type.Substring(0,type.LastIndexOf("."));
					
						try{
							checkTemplateType(typeUntilLastPt, type);
							// The instance is built with its parameterless constructor, and only
							// its match method is used, applied to the nested Template node and
							// the tuple node.
							object obj = AppDomain.CurrentDomain.CreateInstanceAndUnwrap(typeUntilLastPt, type, true, BindingFlags.Default, null, null, null, null, null);
							if(!this.GetType().Equals(obj.GetType())){
								result = result && (((XMLTemplate)obj).match((XmlNode)templateEnum.Current, (XmlNode)tupleEnum.Current));
							}else{
								result = result && deepmatch((XmlNode)templateEnum.Current, (XmlNode)tupleEnum.Current);
							
								if(!result){
									break;
								}
							}
						}catch(System.TypeLoadException e){
							System.Console.WriteLine(e.StackTrace);
							result = false;
						}
						if(!result){
							break;
						}
					}else if(((XmlNode)templateEnum.Current).Name.Equals("FieldTemplate")){
						result = result && this.fieldTemplatematch((XmlNode)tupleEnum.Current, (XmlNode)templateEnum.Current);
						if(!result){
							break;
						}
					}else if(((XmlNode)templateEnum.Current).Name.Equals("TupleTemplate")){
						result = result && this.tupleTemplatematch((XmlNode)tupleEnum.Current, (XmlNode)templateEnum.Current);
						if(!result){
							break;
						}
					}else if(this.elementNameMatch((XmlNode)templateEnum.Current, (XmlNode)tupleEnum.Current).Equals("Field")){
						result = result && matchFields((XmlNode)templateEnum.Current, (XmlNode)tupleEnum.Current);
						if(!result){
							return false;
						}
					}
				}
			return result;
		}

		/// <summary>
		/// Walks the children of two Tuple nodes pairwise and returns false at the first mismatch.
		/// Before descending into a nested Tuple or Template pair, it compares the counts of the
		/// two parent nodes, not of the children. FieldTemplate and TupleTemplate children are
		/// passed over.
		/// </summary>
		private bool deepmatch(XmlNode fst, XmlNode snd){
			bool result = true;
			IEnumerator templateEnum = fst.ChildNodes.GetEnumerator();
			IEnumerator tupleEnum = snd.ChildNodes.GetEnumerator();
			while(templateEnum.MoveNext() && tupleEnum.MoveNext()){
				if(this.elementNameMatch((XmlNode)templateEnum.Current, (XmlNode)tupleEnum.Current).Equals("Tuple")){
					if(!this.compareCount(fst, snd)){
						return false;
					}
					result = result && deepmatch((XmlNode)templateEnum.Current, (XmlNode)tupleEnum.Current);
					if(!result){return false;}
				}else if(this.elementNameMatch((XmlNode)templateEnum.Current, (XmlNode)tupleEnum.Current).Equals("Field")){
					result = result && matchFields((XmlNode)templateEnum.Current, (XmlNode)tupleEnum.Current);
					if(!result){return false;}					
				}else if(((XmlNode)templateEnum.Current).Name.Equals("Template")){
					if(!compareCount(fst,snd)){
						return false;
					}
					string type = ((XmlElement)templateEnum.Current).GetAttribute("type");
					string typeUntilLastPt = type.Substring(0,type.LastIndexOf("."));
					try{
						checkTemplateType(typeUntilLastPt, type);
						object obj = AppDomain.CurrentDomain.CreateInstanceAndUnwrap(typeUntilLastPt, type, true, BindingFlags.Default, null, null, null, null, null);
						if(!this.GetType().Equals(obj.GetType())){
							result = result && (((XMLTemplate)obj).match((XmlNode)templateEnum.Current, (XmlNode)tupleEnum.Current));
						}else{
							result = result && deepmatch((XmlNode)templateEnum.Current, (XmlNode)tupleEnum.Current);
							if(!result){
								return false;
							}
						}
					}catch(System.TypeLoadException e){
					System.Console.WriteLine(e.StackTrace);
					result = false;
					}
					if(!result){return false;}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Compares only the fieldcount and tuplecount attributes of the two nodes, never their
		/// children.
		/// </summary>
		public bool flatmatch(XmlNode fst, XmlNode snd){
			return compareCount(fst, snd);
		}

		/// <summary>
		/// Throws TypeLoadException when the assembly has no such type (the name lookup ignores
		/// case), and InvalidCastException when the type does not derive from XMLTemplate.
		/// </summary>
		private void checkTemplateType(string assemblyName, string type){
			Type t = Assembly.Load(assemblyName).GetType(type, true, true);
			if(!typeof(XMLTemplate).IsAssignableFrom(t)){
				throw new InvalidCastException(type);
			}
		}
	}
}
