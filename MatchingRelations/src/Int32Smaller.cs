using System;
using Interfaces;
namespace MatchingRelations {
	/// <summary>
	/// Returns true, if the given integer is smaller then the given integer to compare with
	/// </summary>
	[Serializable]
	public class Int32Smaller : IMatchable {
		int i;
		public Int32Smaller(int toCompare) {
			i = toCompare;
		}
		#region IMatchable implementation
		/// <summary>
		/// Only a boxed int matches; other numeric types such as long or short return false rather
		/// than being converted.
		/// </summary>
		public bool matches(object fst) {
			if (!(fst is int)) {
				return false;
			}
			try {
				return (int)fst < i;
			} catch (InvalidCastException e) {
				throw new Exception(e.Message);
			}
		}
		#endregion
	}
}
