/*
 * Bundles a variable name, a unit string and a list of double values.
 */
using System.Collections.Generic;

namespace CalcLetter {
	/// <summary>
	/// 計算結果の格納，引き渡し
	/// </summary>
	public class ResultParam {
		public string variable = null;
		public string unit = null;
		public List<double> value = new List<double>();
	}
}
