using System;
namespace MatchingRelations {
	/// <summary>
	/// Raised when a value cannot be matched.
	/// </summary>
	[Serializable]
	public class MatchingException : Exception {
		/// <summary>
		/// Thrown by SimpleStringMatch when a cast fails during matching.
		/// </summary>
		public MatchingException(string s) : base(s) {		
		}
	}
}
