/*
 * Builds Oracle SQL condition fragments as plain strings: date comparisons that use to_date with
 * the DD.MM.YYYY mask, and LIKE filters from search masks. All values are written into the SQL
 * text itself. The private constructor prevents instances, so every member is used statically.
 */
using System;
using System.Text;

namespace calvoLia.LimitMachine.LimitMachineBLL
{
	public class Utils
	{
		private Utils()
		{
		}


		#region TMP

		internal static string OraDateCompareSubQuery(string strSloupec, DateTime dtHodnota)
		{
			// Turns equality on a day into a half-open range. Any time on day D becomes "col >= D
			// AND col < D+1", so rows at any time of that day match.
			return OraDateBetweenSubQuery(strSloupec, dtHodnota.Date, dtHodnota.Date.AddDays(1));
		}

		internal static string OraDateCompareSubQuery(string strSloupec, DateTime dtHodnota, 
			    string strOperator)
		{
			// Only "=" is widened to the whole day. Other operators compare against midnight of
			// the day, because only the date part is formatted.
			if(strOperator == "=") return OraDateCompareSubQuery(strSloupec, dtHodnota);
			StringBuilder sb = new StringBuilder(strSloupec);
			sb.Append( strOperator );
			// In a custom format string '.' is a literal, so the text always matches the
			// DD.MM.YYYY mask whatever the culture.
			sb.Append(string. Format("to_date('{0}','DD.MM.YYYY')",dtHodnota.ToString("dd.MM.yyyy")));
			return sb.ToString();
		}

		internal static string OraDateBetweenSubQuery(string strSloupec, 
			DateTime dtOd, DateTime dtDo)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(strSloupec);
			sb.Append(" >= ");
			sb.Append(string.Format("to_date('{0}','DD.MM.YYYY')",dtOd.ToString("dd.MM.yyyy")));
			sb.Append(" AND ");
			sb.Append(strSloupec);
			sb.Append(" < ");
			sb.Append(string.Format("to_date('{0}','DD.MM.YYYY')",dtDo.ToString("dd.MM.yyyy")));
			return sb.ToString();
		}

		/// <summary>
		/// Places the date first, so it checks whether the date lies between two columns, with both
		/// ends inclusive.
		/// </summary>
		internal static string OraDateBetweenSubQueryReverse(DateTime datum, 
			string sloupecOd, string sloupecDo)
		{
			System.Text.StringBuilder sb = new StringBuilder(string.
				Format("to_date('{0}','DD.MM.YYYY')",datum.ToString("dd.MM.yyyy")));
			sb.Append(" BETWEEN ");
			sb.Append(sloupecOd);
			sb.Append(" AND ");
			sb.Append(sloupecDo);
			return sb.ToString();
		}

		#endregion TMP

		public static string BuildCondition(string columnName, string searchMask, bool caseSensitive)
		{
			return BuildCondition(columnName, searchMask, caseSensitive, false);
		}


		public static string BuildCondition(string columnName, string searchMask, bool caseSensitive, bool ANSIFlag)
		{
			// A null column or mask produces no condition at all.
			if (columnName == null || searchMask == null)
				return null;

			if (searchMask.Length == 0)
				searchMask = "%";

			System.Text.StringBuilder strFilter = new System.Text.StringBuilder();

			if (ANSIFlag)
			{
				// Converts file-style wildcards into SQL ones, so "a*b?" becomes "a%b_".
				searchMask = searchMask.Replace('*', '%');
				searchMask = searchMask.Replace('?', '_');
			}

			// Doubles single quotes so the mask stays inside the literal: O'Neil becomes
			// 'O''Neil'.
			searchMask = searchMask.Replace("'", "''");

			if (caseSensitive)
			{
				strFilter.Append(columnName);
				strFilter.Append(" LIKE ");
				strFilter.Append("'"+searchMask+"'");
			}
			else  
			{
				// Case-insensitive matching uppercases both sides: the column in SQL and the mask
				// in .NET.
				strFilter.Append("UPPER("+columnName+")");
				strFilter.Append(" LIKE ");
				strFilter.Append("'"+searchMask.ToUpper()+"'");
			}
			return strFilter.ToString();
		}
	}
}
