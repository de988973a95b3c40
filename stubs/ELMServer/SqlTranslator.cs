// Stand-in for the ELM server's SQL Server dialect: turns the T-SQL the ELM parts write into
// SQLite (TOP n, WITH (NOLOCK), GETDATE, DATEADD, DATEPART, DATEDIFF, CONVERT, CAST, ISNULL, LEN,
// LEFT, RIGHT, CHARINDEX, string '+', SET DATEFORMAT, dbo./INTERNAL. prefixes, the xml value()
// method, N'' literals) and writes date literals as yyyy-MM-dd HH:mm:ss, the form the database keeps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace ELMServer
{
	public static class SqlTranslator
	{
		private enum Kind { Space, Word, Bracket, String, Number, Symbol }

		private class Token
		{
			public Kind Kind;
			public string Text;
			public Token(Kind kind, string text) { Kind = kind; Text = text; }
			public bool Is(string word) { return (Kind == Kind.Word || Kind == Kind.Bracket) && string.Equals(Name, word, StringComparison.OrdinalIgnoreCase); }
			public bool IsSymbol(string s) { return Kind == Kind.Symbol && Text == s; }
			public string Name { get { return Kind == Kind.Bracket ? Text.Substring(1, Text.Length - 2) : Text; } }
			public override string ToString() { return Text; }
		}

		private static readonly Regex s_date = new Regex(
			@"^\s*(\d{4}-\d{1,2}-\d{1,2}|\d{1,2}[/.]\d{1,2}[/.]\d{2,4})([ T]\d{1,2}:\d{2}(:\d{2}(\.\d+)?)?\s*([AaPp][Mm])?)?\s*$");

		/// <summary>The statements of a T-SQL batch, each one turned into SQLite.</summary>
		public static string Translate(string sql)
		{
			return Emit(Translate(Tokenize(sql)));
		}

		/// <summary>
		/// Splits "IF [NOT] EXISTS (query) statement [ELSE statement]" into its parts; false when the
		/// batch does not start with IF.
		/// </summary>
		public static bool SplitIf(string sql, out string condition, out bool negate, out string then, out string otherwise)
		{
			condition = then = otherwise = null;
			negate = false;
			List<Token> t = Significant(Tokenize(sql));
			if (t.Count == 0 || !t[0].Is("IF"))
				return false;
			int i = 1;
			if (t[i].Is("NOT")) { negate = true; i++; }
			if (!t[i].Is("EXISTS") || !t[i + 1].IsSymbol("("))
				throw new FormatException("Only IF [NOT] EXISTS (...) is supported: " + sql);
			int close = Match(t, i + 1);
			condition = Join(t, i + 2, close);
			int depth = 0, elseAt = -1;
			for (int k = close + 1; k < t.Count && elseAt < 0; k++)
			{
				if (t[k].IsSymbol("(")) depth++;
				else if (t[k].IsSymbol(")")) depth--;
				else if (depth == 0 && t[k].Is("ELSE")) elseAt = k;
			}
			then = Join(t, close + 1, elseAt < 0 ? t.Count : elseAt);
			otherwise = elseAt < 0 ? null : Join(t, elseAt + 1, t.Count);
			return true;
		}

		private static List<Token> Tokenize(string sql)
		{
			List<Token> tokens = new List<Token>();
			int i = 0;
			while (i < sql.Length)
			{
				char c = sql[i];
				int start = i;
				if (char.IsWhiteSpace(c))
				{
					while (i < sql.Length && char.IsWhiteSpace(sql[i])) i++;
					tokens.Add(new Token(Kind.Space, " "));
				}
				else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
				{
					while (i < sql.Length && sql[i] != '\n') i++;
					tokens.Add(new Token(Kind.Space, " "));
				}
				else if (c == '\'')
				{
					i++;
					while (i < sql.Length && !(sql[i] == '\'' && (i + 1 >= sql.Length || sql[i + 1] != '\'')))
						i += sql[i] == '\'' ? 2 : 1;
					i++;
					tokens.Add(new Token(Kind.String, sql.Substring(start, Math.Min(i, sql.Length) - start)));
				}
				else if (c == '[')
				{
					while (i < sql.Length && sql[i] != ']') i++;
					i++;
					tokens.Add(new Token(Kind.Bracket, sql.Substring(start, Math.Min(i, sql.Length) - start)));
				}
				else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
				{
					while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
					tokens.Add(new Token(Kind.Word, sql.Substring(start, i - start)));
				}
				else if (char.IsDigit(c))
				{
					while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
					tokens.Add(new Token(Kind.Number, sql.Substring(start, i - start)));
				}
				else
				{
					i++;
					string two = i < sql.Length ? sql.Substring(start, 2) : "";
					if (two == "<>" || two == "<=" || two == ">=" || two == "!=" || two == "||")
						i++;
					tokens.Add(new Token(Kind.Symbol, sql.Substring(start, i - start)));
				}
			}
			// N'text' is a unicode literal
			for (int k = tokens.Count - 2; k >= 0; k--)
				if (tokens[k].Kind == Kind.Word && (tokens[k].Text == "N" || tokens[k].Text == "n") && tokens[k + 1].Kind == Kind.String)
					tokens.RemoveAt(k);
			return tokens;
		}

		private static List<Token> Significant(List<Token> tokens)
		{
			return tokens.FindAll(delegate (Token t) { return t.Kind != Kind.Space; });
		}

		private static string Join(List<Token> t, int from, int to)
		{
			StringBuilder sb = new StringBuilder();
			for (int k = from; k < to; k++)
			{
				if (k > from && NeedsSpace(t[k - 1], t[k]))
					sb.Append(' ');
				sb.Append(t[k].Text);
			}
			return sb.ToString();
		}

		private static bool NeedsSpace(Token a, Token b)
		{
			return !(a.IsSymbol("(") || a.IsSymbol(".") || b.IsSymbol(")") || b.IsSymbol(".") || b.IsSymbol(",") || (b.IsSymbol("(") && a.Kind == Kind.Word));
		}

		private static string Emit(List<Token> t)
		{
			return Join(t, 0, t.Count).Trim();
		}

		/// <summary>Index of the ")" that closes the "(" at open.</summary>
		private static int Match(List<Token> t, int open)
		{
			int depth = 0;
			for (int k = open; k < t.Count; k++)
			{
				if (t[k].IsSymbol("(")) depth++;
				else if (t[k].IsSymbol(")") && --depth == 0) return k;
			}
			throw new FormatException("Unbalanced parentheses in the SQL.");
		}

		/// <summary>The arguments of the call whose "(" is at open, split at top-level commas.</summary>
		private static List<List<Token>> Arguments(List<Token> t, int open, out int close)
		{
			close = Match(t, open);
			List<List<Token>> args = new List<List<Token>>();
			List<Token> current = new List<Token>();
			int depth = 0;
			for (int k = open + 1; k < close; k++)
			{
				if (t[k].IsSymbol("(")) depth++;
				if (t[k].IsSymbol(")")) depth--;
				if (depth == 0 && t[k].IsSymbol(","))
				{
					args.Add(current);
					current = new List<Token>();
				}
				else
					current.Add(t[k]);
			}
			if (current.Count > 0 || args.Count > 0)
				args.Add(current);
			return args;
		}

		private static Token Raw(string text)
		{
			return new Token(Kind.Word, text);
		}

		private static List<Token> Translate(List<Token> input)
		{
			List<Token> t = Significant(input);
			List<Token> o = new List<Token>();
			// per open parenthesis in o: the LIMIT a TOP inside it asks for
			Stack<string> limits = new Stack<string>();
			string statementLimit = null;
			for (int i = 0; i < t.Count; i++)
			{
				Token k = t[i];
				Token next = i + 1 < t.Count ? t[i + 1] : null;

				if (k.Kind == Kind.String)
				{
					o.Add(DateLiteral(k));
					continue;
				}
				// SET DATEFORMAT mdy
				if (k.Is("SET") && next != null && next.Is("DATEFORMAT"))
				{
					i += 2;
					continue;
				}
				// WITH (NOLOCK)
				if (k.Is("WITH") && next != null && next.IsSymbol("(") && i + 2 < t.Count && t[i + 2].Is("NOLOCK"))
				{
					i = Match(t, i + 1);
					continue;
				}
				// dbo. and INTERNAL. schema prefixes
				if ((k.Is("dbo") || k.Is("INTERNAL")) && next != null && next.IsSymbol("."))
				{
					i++;
					continue;
				}
				// SELECT [DISTINCT] TOP n [PERCENT] / TOP (n)
				if (k.Is("TOP") && o.Count > 0 && (o[o.Count - 1].Is("SELECT") || o[o.Count - 1].Is("DISTINCT")))
				{
					string n;
					if (next.IsSymbol("("))
					{
						int close = Match(t, i + 1);
						n = Emit(Translate(t.GetRange(i + 2, close - i - 2)));
						i = close;
					}
					else
					{
						n = next.Text;
						i++;
					}
					if (i + 1 < t.Count && t[i + 1].Is("PERCENT"))
					{
						i++;
						n = null; // TOP (100) PERCENT: every row
					}
					if (limits.Count > 0)
					{
						limits.Pop();
						limits.Push(n);
					}
					else
						statementLimit = n;
					continue;
				}
				if (k.IsSymbol("("))
				{
					limits.Push(null);
					o.Add(k);
					continue;
				}
				if (k.IsSymbol(")"))
				{
					string n = limits.Count > 0 ? limits.Pop() : null;
					if (n != null)
						o.Add(Raw("LIMIT " + n));
					o.Add(k);
					// (query).value('xpath', 'type'): the xml value() method
					if (next != null && next.IsSymbol(".") && i + 2 < t.Count && t[i + 2].Is("value") && i + 3 < t.Count && t[i + 3].IsSymbol("("))
					{
						int close;
						List<List<Token>> args = Arguments(t, i + 3, out close);
						int open = OpenOf(o);
						o.Insert(open, Raw("xml_value"));
						o.Insert(open + 1, new Token(Kind.Symbol, "("));
						o.Add(new Token(Kind.Symbol, ","));
						o.AddRange(Translate(args[0]));
						o.Add(new Token(Kind.Symbol, ")"));
						i = close;
					}
					continue;
				}
				if (k.IsSymbol(";"))
				{
					if (statementLimit != null)
						o.Add(Raw("LIMIT " + statementLimit));
					statementLimit = null;
					o.Add(k);
					continue;
				}
				// string concatenation: '+' beside a string literal
				if (k.IsSymbol("+") && ((o.Count > 0 && IsText(o[o.Count - 1])) || (next != null && next.Kind == Kind.String)))
				{
					o.Add(new Token(Kind.Symbol, "||"));
					continue;
				}
				if (k.Kind == Kind.Word && next != null && next.IsSymbol("("))
				{
					List<Token> call = Function(t, i, out i);
					if (call != null)
					{
						o.AddRange(call);
						continue;
					}
				}
				o.Add(k);
			}
			if (statementLimit != null)
			{
				int end = o.Count;
				while (end > 0 && o[end - 1].IsSymbol(";")) end--;
				o.Insert(end, Raw("LIMIT " + statementLimit));
			}
			return o;
		}

		private static bool IsText(Token t)
		{
			return t.Kind == Kind.String;
		}

		/// <summary>Index in o of the "(" that opens the group o ends with.</summary>
		private static int OpenOf(List<Token> o)
		{
			int depth = 0;
			for (int k = o.Count - 1; k >= 0; k--)
			{
				if (o[k].IsSymbol(")")) depth++;
				else if (o[k].IsSymbol("(") && --depth == 0) return k;
			}
			return 0;
		}

		private static Token DateLiteral(Token k)
		{
			string value = k.Text.Substring(1, k.Text.Length - 2).Replace("''", "'");
			DateTime date;
			if (s_date.IsMatch(value) && (DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out date)
				|| DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
				&& date.Year >= 1900 && date.Year <= 2100)
				return new Token(Kind.String, "'" + StandInDatabase.FormatDate(date) + "'");
			return k;
		}

		private static string Part(List<Token> arg)
		{
			return Emit(arg).Trim('\'').ToLowerInvariant();
		}

		/// <summary>A T-SQL function call at t[at] in SQLite, or null when it needs no change.</summary>
		private static List<Token> Function(List<Token> t, int at, out int end)
		{
			string name = t[at].Name.ToUpperInvariant();
			int close;
			List<List<Token>> a;
			string s;
			switch (name)
			{
				case "GETDATE":
					end = Match(t, at + 1);
					return new List<Token> { Raw("datetime('now','localtime')") };
				case "GETUTCDATE":
					end = Match(t, at + 1);
					return new List<Token> { Raw("datetime('now')") };
				case "NEWID":
					end = Match(t, at + 1);
					return new List<Token> { Raw("lower(hex(randomblob(4))||'-'||hex(randomblob(2))||'-'||hex(randomblob(2))||'-'||hex(randomblob(2))||'-'||hex(randomblob(6)))") };
				case "ISNULL":
					a = Arguments(t, at + 1, out end);
					s = string.Format("ifnull({0},{1})", Sub(a[0]), Sub(a[1]));
					break;
				case "LEN":
					a = Arguments(t, at + 1, out end);
					s = string.Format("length(rtrim({0}))", Sub(a[0]));
					break;
				case "LEFT":
					a = Arguments(t, at + 1, out end);
					s = string.Format("substr({0},1,{1})", Sub(a[0]), Sub(a[1]));
					break;
				case "RIGHT":
					a = Arguments(t, at + 1, out end);
					s = string.Format("substr({0},-({1}))", Sub(a[0]), Sub(a[1]));
					break;
				case "CHARINDEX":
					a = Arguments(t, at + 1, out end);
					s = string.Format("instr({1},{0})", Sub(a[0]), Sub(a[1]));
					break;
				case "SUBSTRING":
					a = Arguments(t, at + 1, out end);
					s = string.Format("substr({0},{1},{2})", Sub(a[0]), Sub(a[1]), Sub(a[2]));
					break;
				case "YEAR":
				case "MONTH":
				case "DAY":
					a = Arguments(t, at + 1, out end);
					s = DatePart(name.ToLowerInvariant(), Sub(a[0]));
					break;
				case "DATEPART":
					a = Arguments(t, at + 1, out end);
					s = DatePart(Part(a[0]), Sub(a[1]));
					break;
				case "DATEADD":
					a = Arguments(t, at + 1, out end);
					s = DateAdd(Part(a[0]), Sub(a[1]), Sub(a[2]));
					break;
				case "DATEDIFF":
					a = Arguments(t, at + 1, out end);
					s = DateDiff(Part(a[0]), Sub(a[1]), Sub(a[2]));
					break;
				case "CONVERT":
					a = Arguments(t, at + 1, out end);
					s = Convert(Emit(a[0]), Sub(a[1]), a.Count > 2 ? Emit(a[2]) : null);
					break;
				case "CAST":
					a = Arguments(t, at + 1, out close);
					end = close;
					List<Token> inner = Significant(a[0]);
					int asAt = inner.FindLastIndex(delegate (Token x) { return x.Is("AS"); });
					if (asAt < 0)
					{
						end = at;
						return null;
					}
					s = Convert(Emit(inner.GetRange(asAt + 1, inner.Count - asAt - 1)), Sub(inner.GetRange(0, asAt)), null);
					break;
				default:
					end = at;
					return null;
			}
			return new List<Token> { Raw(s) };
		}

		private static string Sub(List<Token> t)
		{
			return Emit(Translate(t));
		}

		private static string Unit(string part)
		{
			switch (part)
			{
				case "yy": case "yyyy": case "year": return "years";
				case "q": case "qq": case "quarter": return "quarters";
				case "m": case "mm": case "month": return "months";
				case "wk": case "ww": case "week": return "weeks";
				case "hh": case "hour": return "hours";
				case "mi": case "n": case "minute": return "minutes";
				case "ss": case "s": case "second": return "seconds";
				default: return "days"; // d, dd, day, dy, y, dayofyear, dw, weekday
			}
		}

		private static string DateAdd(string part, string n, string date)
		{
			string unit = Unit(part);
			if (unit == "quarters") return string.Format("datetime({0},(({1})*3)||' months')", date, n);
			if (unit == "weeks") return string.Format("datetime({0},(({1})*7)||' days')", date, n);
			return string.Format("datetime({0},({1})||' {2}')", date, n, unit);
		}

		private static string DateDiff(string part, string from, string to)
		{
			switch (Unit(part))
			{
				case "years": return string.Format("(cast(strftime('%Y',{1}) as integer)-cast(strftime('%Y',{0}) as integer))", from, to);
				case "months": return string.Format("((cast(strftime('%Y',{1}) as integer)-cast(strftime('%Y',{0}) as integer))*12+cast(strftime('%m',{1}) as integer)-cast(strftime('%m',{0}) as integer))", from, to);
				case "hours": return string.Format("cast((julianday(strftime('%Y-%m-%d %H:00:00',{1}))-julianday(strftime('%Y-%m-%d %H:00:00',{0})))*24+0.5 as integer)", from, to);
				case "minutes": return string.Format("cast((julianday(strftime('%Y-%m-%d %H:%M:00',{1}))-julianday(strftime('%Y-%m-%d %H:%M:00',{0})))*1440+0.5 as integer)", from, to);
				case "seconds": return string.Format("cast((julianday({1})-julianday({0}))*86400+0.5 as integer)", from, to);
				default: return string.Format("cast(julianday(date({1}))-julianday(date({0})) as integer)", from, to);
			}
		}

		private static string DatePart(string part, string date)
		{
			string format;
			switch (part)
			{
				case "yy": case "yyyy": case "year": format = "%Y"; break;
				case "m": case "mm": case "month": format = "%m"; break;
				case "dy": case "y": case "dayofyear": format = "%j"; break;
				case "wk": case "ww": case "week": format = "%W"; break;
				case "dw": case "weekday": return string.Format("(cast(strftime('%w',{0}) as integer)+1)", date);
				case "q": case "qq": case "quarter": return string.Format("((cast(strftime('%m',{0}) as integer)+2)/3)", date);
				case "hh": case "hour": format = "%H"; break;
				case "mi": case "n": case "minute": format = "%M"; break;
				case "ss": case "s": case "second": format = "%S"; break;
				default: format = "%d"; break;
			}
			return string.Format("cast(strftime('{0}',{1}) as integer)", format, date);
		}

		/// <summary>CONVERT(type, value [, style]) and CAST(value AS type).</summary>
		private static string Convert(string type, string value, string style)
		{
			string t = type.ToLowerInvariant();
			if (t.StartsWith("varchar") || t.StartsWith("nvarchar") || t.StartsWith("char") || t.StartsWith("nchar") || t.StartsWith("text") || t.StartsWith("ntext"))
			{
				string format = null;
				switch (style)
				{
					case "1": format = "%m/%d/%y"; break;
					case "101": format = "%m/%d/%Y"; break;
					case "2": format = "%y.%m.%d"; break;
					case "102": format = "%Y.%m.%d"; break;
					case "3": format = "%d/%m/%y"; break;
					case "103": format = "%d/%m/%Y"; break;
					case "4": format = "%d.%m.%y"; break;
					case "104": format = "%d.%m.%Y"; break;
					case "5": format = "%d-%m-%y"; break;
					case "105": format = "%d-%m-%Y"; break;
					case "8": case "108": format = "%H:%M:%S"; break;
					case "10": format = "%m-%d-%y"; break;
					case "110": format = "%m-%d-%Y"; break;
					case "11": format = "%y/%m/%d"; break;
					case "111": format = "%Y/%m/%d"; break;
					case "12": format = "%y%m%d"; break;
					case "112": format = "%Y%m%d"; break;
					case "20": case "120": format = "%Y-%m-%d %H:%M:%S"; break;
					case "23": format = "%Y-%m-%d"; break;
					case "126": format = "%Y-%m-%dT%H:%M:%S"; break;
				}
				if (format != null)
					return string.Format("strftime('{0}',{1})", format, value);
				return string.Format("cast({0} as text)", value);
			}
			if (t.StartsWith("int") || t.StartsWith("bigint") || t.StartsWith("smallint") || t.StartsWith("tinyint") || t.StartsWith("bit"))
				return string.Format("cast({0} as integer)", value);
			if (t.StartsWith("float") || t.StartsWith("real") || t.StartsWith("decimal") || t.StartsWith("numeric") || t.StartsWith("money"))
				return string.Format("cast({0} as real)", value);
			if (t.StartsWith("datetime") || t.StartsWith("smalldatetime"))
				return string.Format("datetime({0})", value);
			if (t.StartsWith("date"))
				return string.Format("date({0})", value);
			return value; // xml, uniqueidentifier, sql_variant: the value itself
		}
	}
}
