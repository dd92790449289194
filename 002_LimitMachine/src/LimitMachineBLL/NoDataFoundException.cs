/*
 * Signals that a lookup found no rows. Its constructors build the message from a table or view
 * name together with either a condition or a column and value, and they pass no inner exception.
 */
using System;

namespace calvoLia.LimitMachine.LimitMachineBLL
{
	public class NoDataFoundException: System.ApplicationException  
	{		
		public NoDataFoundException()
			:base("No data found.")
		{
		}

		/// <summary>
		/// I.
		/// </summary>
		/// <param name="strTableName"></param>
		/// <param name="strCondition"></param>
		public NoDataFoundException(string strTableName, string strCondition)
			:base("No data found in table/view: " + strTableName + ", condition: " + strCondition)
		{
		}

		/// <summary>
		/// II.
		/// </summary>
		/// <param name="strTableName"></param>
		/// <param name="strColumnName"></param>
		/// <param name="nColumnValue"></param>
		public NoDataFoundException(string strTableName, string strColumnName, int nColumnValue)
			:base("No data found in table/view: " + strTableName + ", column: " + strColumnName + ", value: " + nColumnValue)
		{
		}


		/// <summary>
		/// II.
		/// </summary>
		/// <param name="strTableName"></param>
		/// <param name="strColumnName"></param>
		/// <param name="nColumnValue"></param>
		public NoDataFoundException(string strTableName, string strColumnName, long nColumnValue)
			:base("No data found in table/view: " + strTableName + ", column: " + strColumnName + ", value: " + nColumnValue)
		{
		}


		/// <summary>
		/// The value goes into the message as given, and a null string leaves that part of the
		/// message empty.
		/// </summary>
		public NoDataFoundException(string strTableName, string strColumnName, string strColumnValue)
			:base("No data found in table/view: " + strTableName + ", column: " + strColumnName + ", value: " + strColumnValue)
		{
		}
	}



}
