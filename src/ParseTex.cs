/*
 * Turns TeX source into plain text for evaluation and inspects lines of the form left side,
 * relation sign, right side. TexToText rewrites integral, sum, root and fraction commands and
 * strips leftover braces and backslashes. The public queries split a line with LeftSide and
 * RightSide at the first relation sign outside braces and strip [unit] text. They then tokenize
 * with GetVariables, which first removes the bound parts of integrals and sums.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalcLetter {
	public static class ParseTex {
		/// <summary>
		/// These are character sets for String.Split. isvalue lists everything a numeric right side
		/// may contain, and isansvalue is a narrower set for answer lines. nonvariable_separator
		/// adds integral, derivative and relation signs and '_' to cut variable tokens apart.
		/// </summary>
		const string isvalue = " 　1234567890１２３４５６７８９０.,°+＋-－*×/÷!！^(){}π\t\r\n";
		const string isansvalue = " 　1234567890.-×^(){}\t\r\n";
		const string nonvariable_separator = " 　1234567890１２３４５６７８９０.,°+＋-－*×/÷!！^(){}π\t\r\n∫∂=＝≒<＜≦>＞≧_";

		/// <summary>
		/// TeXコードを計算対象用に文字列に変換する
		/// </summary>
		/// <param name="tex"></param>
		/// <returns></returns>
		public static string TexToText(string tex) {
			int index;
			
			// 積分 ＼int_{lower_limit}^{upper_limit} expression d ind_variable
			index = tex.IndexOf("\\int_{");
			// Each pass rewrites the first remaining \int_{ and searches again from the start, so
			// the loop ends once none remain. For example, "\int_{0}^{1} x dx" becomes "∫ 0} {1} x
			// dx" here and "∫ 0  1  x dx" after the final brace cleanup.
			while(index >= 0) {
				tex = tex.Remove(index, 6).Insert(index, "∫ ");
				index = tex.IndexOf("^", index);

				// ＼intブロックの終わりを調査
				if(index >= 0)
					tex = tex.Remove(index, 1).Insert(index, " ");

				index = tex.IndexOf("\\int_{");
			}

			// 和 ＼sum_{ind_variable=lower_limit}^{upper_limit} expression
			index = tex.IndexOf("\\sum_{");
			// Same rewrite: "\sum_{k=1}^{n} k" ends as "Σ k=1  n  k".
			while(index >= 0) {
				tex = tex.Remove(index, 6).Insert(index, "Σ ");
				index = tex.IndexOf("^", index);

				// ＼sumブロックの終わりを調査
				if(index >= 0)
					tex = tex.Remove(index, 1).Insert(index, " ");

				index = tex.IndexOf("\\sum_{");
			}

			// 平方根 ＼sqrt{expression}
			index = tex.IndexOf("\\sqrt{");
			while(index >= 0) {
				tex = tex.Remove(index, 6).Insert(index, "√ ");
				index = tex.IndexOf("\\sqrt{");
			}

			// 分数 ＼frac{expression}{expression}
			index = tex.IndexOf("\\frac{");
			while(index >= 0) {
				tex = tex.Remove(index, 6).Insert(index, "{");

				// ＼fracブロックの終わりを調査
				int brace = 0;
				// The scan stops on the brace that closes the numerator; "/" is inserted right
				// after it, so "\frac{a}{b}" becomes "{a}/{b}" and later "a /b ". A numerator that is
				// never closed, as in a line still being typed, gets no "/".
				for(; index < tex.Count(); index++) {
					if(tex[index] == '{')
						brace++;
					else if(tex[index] == '}')
						brace--;

					if(brace == 0)
						break;
				}

				// ＼fracの割る記号に変更
				if(index < tex.Count())
					tex = tex.Insert(index + 1, "/");

				index = tex.IndexOf("\\frac{");
			}


			// This runs after the specific commands so they are still matched with their
			// backslash. Any other command keeps its name and the next '{' becomes a space, so
			// "\sin{x}" ends as "sin x ".
			index = tex.IndexOf("\\");
			while(index >= 0) {
				tex = tex.Remove(index, 1);
				index = tex.IndexOf("{", index);
				if(index >= 0) {
					tex = tex.Remove(index, 1).Insert(index, " ");
				}
				index = tex.IndexOf("\\");
			}

			tex = tex.Replace("{", "");
			tex = tex.Replace("}", " ");
			tex = tex.Replace("　", " ");
			return tex;
		}

		/// <summary>
		/// A line is kept only when no later line has the same trimmed left side, so "x=1\nx=2"
		/// gives "x=2\n". Lines without a relation sign are dropped, and each kept line ends with
		/// "\n".
		/// </summary>
		public static string EraseDuplicateVariables(string tex) {
			string[] algebraic_list = tex.Split('\n');
			tex = "";
			for(int i = 0; i < algebraic_list.Count(); i++) {
				string left = LeftSide(algebraic_list[i]).Trim();
				if(left == "")
					continue;

				bool isdup = false;
				for(int j = i + 1; j < algebraic_list.Count(); j++) {
					string left2 = LeftSide(algebraic_list[j]).Trim();
					if(left2 == "")
						continue;

					if(left == left2) {
						isdup = true;
						break;
					}
				}

				if(!isdup)
					tex += algebraic_list[i] + "\n";
			}
			return tex;
		}
		
		/// <summary>
		/// Returns the left side when it is exactly one variable token and the right side, without
		/// [unit] text, uses only isvalue characters. So "r = 3.5 [m]" gives "r", while "y = 2x"
		/// and "a+b = 1" give "".
		/// </summary>
		public static string GetNumericalAssignmentVariable(string equation) {
			// 辺に分離
			string left = LeftSide(equation).Trim();
			string right = RightSide(equation).Trim();
			right = EraseUnitSyntax(right);
			if(left == "" || right == "")
				return "";
			
			// 左辺の成分項を抽出
			List<string> left_lst = GetVariables(left);
			if(left_lst.Count != 1)
				return "";

			// 変数代入式かを判定（左辺のみ変数）
			if(left_lst[0] != left)
				return "";

			// 右辺が値化可能かを確認
			if(!IsValueString(right))
				return "";

			return left;
		}

		/// <summary>
		/// Same checks with isansvalue, so "x = 1.5×10^{3}" qualifies but "x = 1+2" gives "".
		/// </summary>
		public static string GetAnwerVariable(string equation) {
			// 辺に分離
			string left = LeftSide(equation).Trim();
			string right = RightSide(equation).Trim();
			right = EraseUnitSyntax(right);
			if(left == "" || right == "")
				return "";

			// 左辺の成分項を抽出
			List<string> left_lst = GetVariables(left);
			if(left_lst.Count != 1)
				return "";

			// 変数代入式かを判定（左辺のみ変数）
			if(left_lst[0] != left)
				return "";

			// 右辺が回答として値化可能かを確認
			if(!IsAnswerValueString(right))
				return "";

			return left;
		}

		/// <summary>
		/// Same left side test; the right side only has to be non-empty after [unit] removal, so "y
		/// = [m]" gives "".
		/// </summary>
		public static string GetLeftSideVariable(string equation) {
			// 辺に分離
			string left = LeftSide(equation).Trim();
			string right = RightSide(equation).Trim();
			right = EraseUnitSyntax(right);
			if(left == "" || right == "")
				return "";

			// 左辺の成分項を抽出
			List<string> left_lst = GetVariables(left);
			if(left_lst.Count != 1)
				return "";

			// 変数代入式かを判定（左辺のみ変数）
			if(left_lst[0] != left)
				return "";

			// （数式変数）を抽出
			return left;
		}

		/// <summary>
		/// 右辺の変数と数式の変数を抽出する
		/// </summary>
		/// <param name="tex"></param>
		/// <returns></returns>
		public static List<string> GetRightSideVariables(string tex) {
			// Keeps duplicates and line order. A line without a relation sign adds nothing because
			// RightSide returns "" for it.
			List<string> variable_list = new List<string>();

			string[] algebraic_list = tex.Split('\n');
			for(int i = 0; i < algebraic_list.Count(); i++) {
				List<string> vars = GetVariables(RightSide(algebraic_list[i]));
				variable_list.AddRange(vars);
			}

			return variable_list;
		}

		/// <summary>
		/// Spaces and tabs are removed first. The unit runs from the first '[' to the end, brackets
		/// included, so "v = {1.2} [m/s]" gives "v", "1.2" and "[m/s]".
		/// </summary>
		public static void ParseAnswer(string equation, out string variable, out string value, out string unit) {
			equation = equation.Replace(" ", "");
			equation = equation.Replace("　", "");
			equation = equation.Replace("\t", "");
			variable = LeftSide(equation).Trim();
			value = RightSide(equation).Trim();
			unit = "";

			int u = value.IndexOf("[");
			if(u != -1) {
				unit = value.Substring(u, value.Length - u);
				value = value.Substring(0, u);
			}

			value = value.Replace("{", "");
			value = value.Replace("}", "");
			value = value.Replace("(", "");
			value = value.Replace(")", "");
		}



		/// <summary>
		/// 辺同士を等号で別ける
		/// </summary>
		/// <param name="equation"></param>
		/// <returns></returns>
		private static string LeftSide(string equation) {
			// Brace depth makes relation signs inside a group count for nothing, so "y_{k=1}=2"
			// splits at the second '='. No sign at depth 0 returns "", as does a sign at the very
			// start.
			int i = 0;
			int brace = 0;
			for(; i < equation.Count(); i++) {
				if(equation[i] == '{') brace++;
				else if(equation[i] == '}') brace--;
				if(brace == 0 && (
					equation[i] == '=' || equation[i] == '＝' || equation[i] == '≒' ||
					equation[i] == '<' || equation[i] == '＜' || equation[i] == '≦' ||
					equation[i] == '>' || equation[i] == '＞' || equation[i] == '≧'
					)
				) break;
			}

			if(i == equation.Count())
				return "";

			return equation.Substring(0, i);
		}

		/// <summary>
		/// 辺同士を等号で別ける
		/// </summary>
		/// <param name="equation"></param>
		/// <returns></returns>
		private static string RightSide(string equation) {
			string left = LeftSide(equation);
			// The right side starts right after the left side, and the single relation character
			// is then dropped, so "x=3" gives "3"; a line without a relation sign has none.
			string right = equation.Substring(left.Count(), equation.Count() - left.Count());

			if(right.Count() > 0) {
				if(right[0] == '=' || right[0] == '＝' || right[0] == '≒' ||
					right[0] == '<' || right[0] == '＜' || right[0] == '≦' ||
					right[0] == '>' || right[0] == '＞' || right[0] == '≧'
				)
					right = right.Substring(1, right.Count() - 1);
				else
					right = "";
			}
			return right;
		}

		/// <summary>
		/// 式から記号と変数を抜き出して変数だけを返す
		/// </summary>
		/// <param name="expression"></param>
		/// <returns></returns>
		private static List<string> GetVariables(string expression) {
			// Each loop splits off the text before the first separator. A leading separator is
			// consumed, and a token starting with '\' is discarded as a command name. Any other
			// token is kept, extended by a following "_{...}" subscript. "x+\sin y_{0}" yields "x"
			// and "y_{0}"; digits also separate, so "2x" and "x2" both yield "x".
			List<string> variable_list = new List<string>();

			// [単位]消去
			expression = EraseUnitSyntax(expression);

			// 積分式の無意味な変数消去
			expression = EraseInternalVariables(expression);

			//各行を解析
			while(expression != "") {
				string[] terms = expression.Split(nonvariable_separator.ToCharArray(), 2);

				// 区切り文字が一番前にある場合は区切り文字を外して次を解析
				if(terms[0] == "") {
					if(terms.Count() > 1)
						expression = terms[1];
					else
						break;
				}
				// 文字列があって、最初の文字がエスケープ文字なら、逆エスケープ済み文字列を捨てる
				else if(terms[0][0] == '\\') {
					if(terms.Count() > 1)
						expression = terms[1];
					else
						break;
				}
				// 文字列があり頭文字がエスケープ文字で無い場合
				else {
					int i = terms[0].Length;

					// TeX _{} によるマルチバイト文字列の処理
					if(i <= expression.Length - 2 && expression.Substring(i, 2) == "_{") {
						// メインの文字列部に含める
						terms[0] += expression[i++].ToString();
						terms[0] += expression[i++].ToString();
						int brace = 1;
						for(; i < expression.Length; i++) {
							terms[0] += expression[i].ToString();
							if(expression[i] == '{')
								brace++;
							else if(expression[i] == '}')
								brace--;

							if(brace == 0)
								break;
						}
					}

					// 変数として追加
					variable_list.Add(terms[0]);

					// 終端だったら終了
					if(terms.Count() == 1)
						break;

					// 終端では無い場合は今見ていた文字列分を削除し、次を解析
					expression = expression.Substring(terms[0].Length);
				}
			}

			return variable_list;
		}
		/// <summary>
		/// [単位]を消去
		/// </summary>
		/// <param name="tex"></param>
		/// <returns></returns>
		private static string EraseUnitSyntax(string tex) {
			// Each '[' is removed through the matching ']', or through the next '\r' or '\n'
			// including it, or to the end when neither follows; "3 [m/s] + 1" becomes "3  + 1".
			int index;
			index = tex.IndexOf("[");
			while(index >= 0) {
				int j = index + 1;
				for(; j < tex.Length; j++) {
					if(tex[j] == ']' || tex[j] == '\r' || tex[j] == '\n') {
						j++;
						break;
					}
				}

				tex = tex.Remove(index, j - index);
				
				index = tex.IndexOf("[");
			}

			return tex;
		}

		/// <summary>
		/// 積分式の無意味な変数消去
		/// </summary>
		/// <param name="tex"></param>
		/// <returns></returns>
		private static string EraseInternalVariables(string tex) {
			int index;

			// 積分 ＼int_{lower_limit}^{upper_limit} expression d ind_variable
			index = tex.IndexOf("\\int_{");
			// Deletes "\int_" and measures up to four adjacent brace groups: lower limit, '^' plus
			// upper limit, then two more. With four groups and a fourth starting with 'd', only
			// that one goes, so "\int_{0}^{1}{x}{dx}" becomes "{0}^{1}{x}". Otherwise every group
			// found is removed, so "\int_{0}^{1} x dx" becomes " x dx".
			while(index >= 0) {
				int i = 0;
				int[] brace_st = new int[4] { 0, 0, 0, 0 };
				int[] brace_ed = new int[4] { 0, 0, 0, 0 };
				tex = tex.Remove(index, 5);

				// ＼intブロックの終わりを調査
				for(i = 0; i < 4; i++) {
					int brace;
					if(i == 1) {
						if(index == tex.Count() || tex[index] != '^')
							break;
						index++;
					}
					if(index == tex.Count() || tex[index] != '{')
						break;
					brace_st[i] = index;
					brace = 0;
					for(; index < tex.Count(); index++) {
						if(tex[index] == '{')
							brace++;
						else if(tex[index] == '}')
							brace--;

						if(brace == 0) {
							brace_ed[i] = index + 1;
							index++;
							break;
						}
					}
				}

				// dx の削除
				if(i == 4 && tex[brace_st[3] + 1] == 'd')
					tex = tex.Remove(brace_st[3], brace_ed[3] - brace_st[3]);
				// ＼int_{}^{} の削除
				else if(i > 0)
					tex = tex.Remove(brace_st[0], brace_ed[i - 1] - brace_st[0]);

				index = tex.IndexOf("\\int_{");
			}


			// 総和 ＼sum_{ind_variable=lower_limit}^{upper_limit} expression
			index = tex.IndexOf("\\sum_{");
			// Deletes "\sum_" and needs three adjacent groups. It then removes the text from just
			// inside the first group through its '=', so "\sum_{k=1}^{n}{k}" becomes "{1}^{n}{k}".
			// Without '=', eq becomes 0 and nothing is removed; with fewer groups the index
			// variable stays.
			while(index >= 0) {
				int i = 0;
				int[] brace_st = new int[4] { 0, 0, 0, 0 };
				int[] brace_ed = new int[4] { 0, 0, 0, 0 };
				tex = tex.Remove(index, 5);

				// ＼sumブロックの終わりを調査
				for(i = 0; i < 3; i++) {
					int brace;
					if(i == 1) {
						if(index == tex.Count() || tex[index] != '^')
							break;
						index++;
					}
					if(index == tex.Count() || tex[index] != '{')
						break;
					brace_st[i] = index;
					brace = 0;
					for(; index < tex.Count(); index++) {
						if(tex[index] == '{')
							brace++;
						else if(tex[index] == '}')
							brace--;

						if(brace == 0) {
							brace_ed[i] = index + 1;
							index++;
							break;
						}
					}
				}

				// ＼sum_{}^{} 内の 「ind_variable =」 の削除
				if(i == 3) {
					int eq = tex.Substring(brace_st[0] + 1, brace_ed[0] - brace_st[0] - 2).IndexOf("=");
					eq++;
					tex = tex.Remove(brace_st[0] + 1, eq);
				}

				index = tex.IndexOf("\\sum_{");
			}

			return tex;
		}

		/// <summary>
		/// 数式として正しいか判断する
		/// </summary>
		/// <param name="expression"></param>
		/// <returns></returns>
		private static bool IsValueString(string expression) {
			// \frac and \sqrt become spaces first because their letters are outside isvalue.
			// Splitting on the allowed characters leaves a non-empty piece only when some other
			// character is present, so "\frac{1}{2}" passes and "2x" fails.
			expression = expression.Replace("\\frac", " ");
			expression = expression.Replace("\\sqrt", " ");
			string[] valued = expression.Split(isvalue.ToCharArray());
			foreach(var s in valued) {
				if(s != "")
					return false;
			}
			return true;
		}

		private static bool IsAnswerValueString(string expression) {
			expression = expression.Replace("\\frac", " ");
			expression = expression.Replace("\\sqrt", " ");
			string[] valued = expression.Split(isansvalue.ToCharArray());
			foreach(var s in valued) {
				if(s != "")
					return false;
			}
			return true;
		}
	}
}
