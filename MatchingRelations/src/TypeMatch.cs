using System;
using Interfaces;
namespace MatchingRelations {
	/// <summary>
	/// Matches based on Type
	/// </summary>
	[Serializable]
	public class TypeMatch : IMatchable {
		private string type = "";
		/// <summary>
		/// Creates a new type matcher
		/// </summary>
		/// <param name="type">Fully classified class name </param>
		public TypeMatch(string type) {
			this.type = type;
		}
		#region IMatchable impllementation
		public bool matches(object o) {
			// A null argument throws here instead of returning false.
			Type typ = o.GetType();
			// Compares against the full type name, e.g. "System.Int32", so a short name like
			// "Int32" never matches.
			return typ.ToString().Equals(this.type);
		}
		#endregion
	}
}
