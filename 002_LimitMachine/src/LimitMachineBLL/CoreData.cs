using System;

namespace calvoLia.LimitMachine.LimitMachineBLL
{
	/// <summary>
	/// kontext v rámci běhu aplikace, daný uživatelem
	/// </summary>
	[Serializable]
	public class CoreData
	{
		private int m_oUserId;
		private object m_oUserInfoKey;
		private bool m_bUserInfoEnabled;

		public CoreData()
		{
			// Default key is the constructing thread's hash code, boxed as object, so the context
			// is tied to the thread that created it until UserInfoKey is set.
			m_oUserInfoKey = System.Threading.Thread.CurrentThread.GetHashCode();
			m_bUserInfoEnabled = false;
			// -1 marks a context with no user assigned; the parameterless factory uses 0 instead.
			m_oUserId = -1;
		}

		/// <summary>
		/// identifikátor uživatele
		/// </summary>
		public int UserId
		{
			get { return m_oUserId; }
			set { m_oUserId = value; }
		}

		public object UserInfoKey
		{
			get { return m_oUserInfoKey; }
			set { m_oUserInfoKey = value; }
		}
		public bool UserInfoEnabled
		{
			get { return m_bUserInfoEnabled; }
			set { m_bUserInfoEnabled = value; }
		}

		/// <summary>
		/// vytvoří kontext s uživatelem 0
		/// </summary>
		public static CoreData CreateCoreData()
		{
			CoreData cd = new CoreData();
			cd.UserId = 0;
			cd.UserInfoEnabled = false;
			return cd;
		}
		/// <summary>
		/// vytvoří kontext pro daného uživatele
		/// </summary>
		public static CoreData CreateCoreData(int userId)
		{
			CoreData cd = new CoreData();
			cd.UserId = userId;
			cd.UserInfoEnabled = false;
			return cd;
		}

	}
}
