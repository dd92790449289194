/*
 * Holds an attachment record that links a file in an external file store, identified by
 * FilestoreId, to an Oracle row, together with who created and who removed it. A new attachment is
 * built from a file store id and a creator name and saved with Vytvorit, which calls
 * PRILOHA_PKG.Vytvorit and reads the new id from APRILOHAID. Zrusit calls PRILOHA_PKG.Zrusit for
 * the current id. Existing attachments are loaded by id or listed by creation date through the
 * DbData base, and NactiDataObjektuInternal maps the columns. A file store client is created in
 * the static constructor and held in a public static field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Text;
using System.Web;

using SubjebelleTix.Base.FileStoreService;
using calvoLia.LimitMachine.WebService;

namespace calvoLia.LimitMachine.LimitMachineBLL
{
	[Serializable]


	public class Priloha: DbData
	{		
		#region Constants
		private const string OBJ_TYPE = "PRILOHA";				//identifikator v IS CISELNIKY

		/// <summary>
		/// Created once when the class is first used; because the field is public and not readonly,
		/// any code can replace it.
		/// </summary>
		public static SubjebelleTix.Base.FileStoreService.FileStoreService FileStoreService;

		/// <summary>
		/// Runs before the first use of the class; if creating the client throws, the type fails to
		/// initialise and later uses of Priloha fail as well.
		/// </summary>
		static Priloha()
		{
			FileStoreService = calvoLia.LimitMachine.WebService.Utils.CreateFileStoreService();
		}

		public const string H_S_PRILOHA_ID = "PRILOHAID";
		public const string H_S_FILESTORE_ID = "FILESTOREID";
		public const string H_S_CREATED_BY_NAME = "CREATEDBYNAME";
		public const string H_S_REMOVED_BY = "REMOVEDBY";
		public const string H_S_REMOVED_BY_NAME = "REMOVEDBYNAME";
		public const string H_S_REMOVED_AT = "REMOVEDAT";
		public const string H_S_STATUS = "STATUS";

		#endregion
		#region Local Variables
		private int m_nPrilohaId;
		private int m_nFilestoreId;
		private string m_strCreatedByName;
		private int m_nRemovedBy;
		private string m_strRemovedByName;
		/// <summary>
		/// Keeps DateTime.MinValue unless a non-null REMOVEDAT is loaded.
		/// </summary>
		private DateTime m_dRemovedAt;
		private int m_nStatus;

		#endregion
		#region Interface Properties
		public int PrilohaId
		{
			get { return m_nPrilohaId; }
		}

		public int FilestoreId
		{
			get { return m_nFilestoreId; }
		}

		public string CreatedByName
		{
			get { return m_strCreatedByName; }
			set { m_strCreatedByName = value; }
		}

		public int RemovedBy
		{
			get { return m_nRemovedBy; }
			set { m_nRemovedBy = value; }
		}

		public string RemovedByName
		{
			get { return m_strRemovedByName; }
			set { m_strRemovedByName = value; }
		}

		public DateTime RemovedAt
		{
			get { return m_dRemovedAt; }
		}

		public int Status
		{
			get { return m_nStatus; }
		}

		public bool IsValid
		{
			get
			{
				// Only status 1 counts as valid; any other value is false, including the 0 held by
				// an object built with the empty constructor.
				return m_nStatus == 1;
			}
		}
		#endregion
		#region Constructors
		public Priloha()
		{
			
		}
		
		public Priloha( 
			int nFilestoreId
			, string strCreatedBy
			)
		{
			// Unsaved attachment: PrilohaId stays 0 until Vytvorit reads the new id, and the
			// status starts at 1 so IsValid is true.
			m_nFilestoreId = nFilestoreId;
			m_strCreatedByName = strCreatedBy;
			
			m_nRemovedBy = 0;
			m_strRemovedByName = "";
			m_nStatus = 1;
		}

		public Priloha( int nPrilohaId
			, OracleTransaction oTrans
			)
		{
			// A zero or negative id is rejected before any database access.
			if( nPrilohaId <= 0 )throw new System.ArgumentException( "nPrilohaId" );

			m_nPrilohaId = nPrilohaId;
			NactiDataObjektu(oTrans);
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// vytvori novout prilohu v IS
		/// volajici by mel poslat fscm prilohy vyplnenou vlastnost FileStoreID
		/// </summary>
		/// <param name="oTrans"></param>
		public void Vytvorit(OracleTransaction oTrans)
		{
			// Only the id, the file store id and the creator name are sent, in this order; the
			// status and removal fields are not passed.
			ArrayList arrParamIn = new ArrayList();		
			arrParamIn.Add(m_nPrilohaId);			
			arrParamIn.Add(m_nFilestoreId);			
			arrParamIn.Add(m_strCreatedByName);			
		
			try
			{		
				Hashtable param;
				base.Ulozit("PRILOHA_PKG.Vytvorit",arrParamIn, out param, oTrans );		
				this.m_nPrilohaId= Convert.ToInt32(param["APRILOHAID" ]);			
			}
			catch (Exception ex)
			{					
				string strException = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_SAVE_BUSINESS");
				throw new ApplicationException(strException,ex);
			}
		}

		/// <summary>
		/// Zrusi prilohu
		/// </summary>
		/// <param name="strRemovedByName"></param>
		/// <param name="oTrans"></param>
		public void Zrusit(string strRemovedByName,
			OracleTransaction oTrans)
		{
			ArrayList arrParamIn = new ArrayList();		
			// The current id must come from a load or from Vytvorit. The removal name is only
			// passed to the procedure, so RemovedByName, RemovedAt and Status in memory stay
			// unchanged until the object is reloaded.
			arrParamIn.Add(this.m_nPrilohaId);			
			arrParamIn.Add(strRemovedByName);			
					
			try
			{		
				Hashtable param;
				base.Ulozit("PRILOHA_PKG.Zrusit",arrParamIn, out param, oTrans );		
				this.m_nPrilohaId= Convert.ToInt32(param["APRILOHAID" ]);			
			}
			catch (Exception ex)
			{				
				string strException = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_SAVE_BUSINESS");
				throw new ApplicationException(strException,ex);
			}
		}
		#endregion
		#region NactiDataObjektu
		
		internal static DbData NactiDataObjektu(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			Priloha oPriloha = new Priloha();	
			oPriloha.NactiDataObjektuInternal( oReader, oColumnsMap );
			return oPriloha;
		}
		
		protected override void GetReaderParam(out string strView, out string strPodminka, out string strRazeni)
		{
			strView = OBJ_TYPE;
			strPodminka = "PRILOHAID = " + this.m_nPrilohaId ;
			strRazeni = null;
		}

		/// <summary>
		/// Prida data po nacteni z
		/// </summary>
		/// <param name="oReader"></param>
		/// <param name="oColumnsMap"></param>
		protected override void NactiDataObjektuInternal(OracleDataReader oReader, Hashtable oColumnsMap)
		{
			m_nPrilohaId = oReader.GetInt32(VratPoradiSloupce(H_S_PRILOHA_ID,oColumnsMap ));
			m_nFilestoreId = oReader.GetInt32(VratPoradiSloupce(H_S_FILESTORE_ID,oColumnsMap ));
			// STATUS, FILESTOREID and CREATEDBYNAME are read without a null check; when a removal
			// column is null, its field keeps its earlier value because it is not reset.
			m_nStatus = oReader.GetInt32(VratPoradiSloupce(H_S_STATUS,oColumnsMap ));
			m_strCreatedByName = oReader.GetString(VratPoradiSloupce(H_S_CREATED_BY_NAME,oColumnsMap ));

			if(!oReader.IsDBNull(VratPoradiSloupce(H_S_REMOVED_BY,oColumnsMap )))
			{
				m_nRemovedBy = oReader.GetInt32(VratPoradiSloupce(H_S_REMOVED_BY,oColumnsMap ));
			}
			if(!oReader.IsDBNull(VratPoradiSloupce(H_S_REMOVED_AT,oColumnsMap )))
			{
				m_dRemovedAt = oReader.GetDateTime(VratPoradiSloupce(H_S_REMOVED_AT,oColumnsMap ));
			}
			if(!oReader.IsDBNull(VratPoradiSloupce(H_S_REMOVED_BY_NAME,oColumnsMap )))
			{
				m_strRemovedByName = oReader.GetString(VratPoradiSloupce(H_S_REMOVED_BY_NAME,oColumnsMap ));
			}
			NactiSysDataObjektu(oReader,oColumnsMap);
		}
		
		#endregion
		#region private static methods
		private static ArrayList VratitSeznam( string strPodminka, 
			string strRazeni, 
			OracleTransaction oTran )
		{
			return VratitSeznam(OBJ_TYPE, strPodminka, strRazeni, new NactiDataObjektuDelegate( Priloha.NactiDataObjektu ), oTran );
		}
		#endregion

		public static ICollection VratitSeznam(DateTime dtOd, DateTime dtDo, string strPodminka, string strRazeni, OracleTransaction oTran)
		{
			StringBuilder strbFilter = new StringBuilder();
			// Same end-of-day widening as in NavrhVazbaSS: the bound becomes midnight after dtDo.
			strbFilter.Append( Utils.OraDateBetweenSubQuery( Priloha.H_S_VYTVORENO_KDY, dtOd.Date, dtDo.AddDays( 1 ).Date ) );

			// Parentheses keep an OR in the caller's condition inside the AND with the date
			// filter.
			if( strPodminka != null && strPodminka.Length > 0 )
			{
				strbFilter.Append( " AND " );
				strbFilter.Append( "(" + strPodminka + ")" );
			}

			return VratitSeznam( strbFilter.ToString(), strRazeni, oTran );
		}
	}
}
