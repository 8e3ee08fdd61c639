/*
 * Matches strings against a pattern in which one '*' stands for any run of characters, including
 * none; a pattern without '*' must equal the input exactly.
 */
using System;
using Interfaces;
namespace MatchingRelations {
	/// <summary>
	/// Matches Strings using the wildcard '*'
	/// </summary>
	[Serializable()]
	public class SimpleStringMatch : IMatchable {
		private String expression;
		public SimpleStringMatch(string matchExpression) {
			expression = matchExpression;
		}
		#region IMatchable impplementation
		public bool matches(object o) {
			try {
				if (!(o is string))
					return false;
				string toMatch = (string)o;
				// One '*' may match nothing, so a pattern more than one character longer than the
				// input cannot match: "abc*" (4) against "ab" (2) fails here.
				if (expression.Length > toMatch.Length + 1)
					return false;
				else if (toMatch.Equals(expression))
					return true;
				else
					return checkWildCards(expression, toMatch);
			} catch (InvalidCastException e) {
				throw new MatchingException(e.Message);
			}
		}
		#endregion
		#region Helper methods
		private bool checkWildCards(string expression, string stringToMatch) {
			if (expression.StartsWith("*")) {
				if (stringToMatch.EndsWith(expression.Substring (1, expression.Length-1))) {
					return true;
				}
			}
			else if (expression.EndsWith("*")) {
				if (stringToMatch.StartsWith(expression.Substring (0, expression.Length - 1))) {
					return true;
				}
			} else if (expression.IndexOf ("*") != -1) {
				int mark = expression.IndexOf ("*");
				// For "ab*yz" against "abXyz", mark is 2, the prefix "ab" and suffix "yz" both
				// hold, and the result is true.
				if (stringToMatch.StartsWith(expression.Substring (0, mark)) && stringToMatch.EndsWith(expression.Substring(mark+1, expression.Length-(mark+1)))){
					return true;
				}
			}
			return false;
		}
		#endregion
	}
}
