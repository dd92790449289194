using System;
using System.Data;
using System.Collections;
using System.Text;
using System.Data.OracleClient;
using calvoLia.LimitMachine.LimitMachineDAL;

namespace calvoLia.LimitMachine.LimitMachineBLL
{
  /// <summary>
  /// Množinový subjekt.
  /// </summary>
  [Serializable]
  public class MnozinovySubjekt : SUzel, IPersistence
  {
    #region Constants
    /// <summary>
    /// View read for single objects and lists; saving goes through the MNOZINOVY_SUBJEKT_PKG
    /// package instead.
    /// </summary>
    private static string OBJ_TYPE = "MNOZINOVYSUBJEKT";

    /// <summary>
    /// Název sloupce view obsahujícího ID vzorku
    /// </summary>
    internal const string H_S_SUBJEKT_ID = "LOCALID";

    /// <summary>
    /// ID typu můžiny
    /// </summary>
    public const string H_S_TYP_MNOZINY_ID = "TYPMNOZINYID";

    /// <summary>
    /// ID země
    /// </summary>
    public const string H_S_COUNTRY_OF_RISK_ID = "COUNTRYOFRISKID";

    /// <summary>
    /// ID otisku
    /// </summary>
    public const string H_S_GAMSFINGER_ID = "GAMSFINGERID";

    /// <summary>
    /// Primární péče(LPAM)
    /// </summary>
    public const string H_S_PRIMARYCARELPAM_ID = "PRIMARYCARELPAM";

    /// <summary>
    /// Primární péče(RM)
    /// </summary>
    public const string H_S_PRIMARYCARERM_ID = "PRIMARYCARERM";

    /// <summary>
    /// Primární péče(RA)
    /// </summary>
    public const string H_S_PRIMARYCARERA_ID = "PRIMARYCARERA";

    /// <summary>
    /// Coconut Kodu
    /// </summary>
    public const string H_S_COCONUT_KOD = "COCONUTCODE";

    /// <summary>
    /// Jmeno manažera
    /// </summary>
    public const string H_S_MANAGER_NAME = "MANAGERNAME";

    /// <summary>
    /// Poznámka
    /// </summary>
    public const string H_S_POZNAMKA = "POZNAMKA";

    /// <summary>
    /// Název sloupce view obsahujícího Tiger Typ
    /// </summary>
    public const string H_S_TIGERTYPE = "TIGERTYPE";

    /// <summary>
    /// Název sloupce view obsahujícího Rating model
    /// </summary>
    public const string H_S_RATINGMODEL = "RATINGMODEL";

    /// <summary>
    /// Název sloupce view obsahujícího Schválený rating
    /// </summary>
    public const string H_S_APPROVEDRATING = "APPROVEDRATING";

    /// <summary>
    /// Název sloupce view obsahujícího datum schválení ratingu
    /// </summary>
    public const string H_S_RATINGAPPROVALDATE = "RATINGAPPROVALDATE";

    /// <summary>
    /// Příznak nekonzistence kompletního konsolidátu koncentrace
    /// </summary>
    public const string H_S_NEKONZISTENTNI = "NEKONZISTENTNI";

    /// <summary>
    /// Příznak zda je členem business zpojení konsolidace koncentrace
    /// </summary>
    public const string H_S_KOTOVANY = "KOTOVANY";
    #endregion

    #region Protected Attributes
    protected int m_nTypMnozinyId;
    protected int m_nCountryOfRiskId;
    protected int m_nGamsFingerId;
    protected int m_nPrimaryCareLPAM;
    protected int m_nPrimaryCareRM;
    protected int m_nPrimaryCareRA;
    protected string m_strCoconutCode;
    protected string m_strPoznamka;
    protected string m_strManagerName;
    protected string m_strTigerType;
    protected string m_strRatingModel;
    protected string m_strApprovedRating;
    protected DateTime? m_oRatingApprovalDate;
    protected string m_strNekonzistentni;
    protected string m_strKotovany;
    #endregion

    #region Public Properties
    /// <summary>
    /// ID
    /// </summary>
    public int SubjektId { get { return m_nObjektId; } }

    /// <summary>
    /// ID typu množiny
    /// </summary>
    public int TypMnozinyId { get { return m_nTypMnozinyId; } }

    /// <summary>
    /// Typ množiny
    /// </summary>
    public TypMnoziny TypMnoziny { get { return calvoLia.LimitMachine.LimitMachineBLL.TypMnoziny.VratitTypMnoziny(m_nTypMnozinyId); } }

    /// <summary>
    /// ID Země původu zdroje
    /// </summary>
    public int CountryOfRiskId
    {
      get { return m_nCountryOfRiskId; }
      set { m_nCountryOfRiskId = value; }
    }

    /// <summary>
    /// Země
    /// </summary>
    public Country CountryOfRisk { get { return Country.VratitCountry(m_nCountryOfRiskId); } }

    /// <summary>
    /// ID otisku
    /// </summary>
    public int GamsFingerId
    {
      get { return m_nGamsFingerId; }
      set { m_nGamsFingerId = value; }
    }

    /// <summary>
    /// Otisk
    /// </summary>
    public GamsFinger GamsFinger { get { return calvoLia.LimitMachine.LimitMachineBLL.GamsFinger.VratitGamsFinger(m_nGamsFingerId); } }

    /// <summary>
    /// Primární péče(LPAM)
    /// </summary>
    public int PrimaryCareLPAM
    {
      get { return m_nPrimaryCareLPAM; }
      set { m_nPrimaryCareLPAM = value; }
    }

    /// <summary>
    /// Primární péče(RM)
    /// </summary>
    public int PrimaryCareRM
    {
      get { return m_nPrimaryCareRM; }
      set { m_nPrimaryCareRM = value; }
    }

    /// <summary>
    /// Primární péče(RA)
    /// </summary>
    public int PrimaryCareRA
    {
      get { return m_nPrimaryCareRA; }
      set { m_nPrimaryCareRA = value; }
    }

    /// <summary>
    /// Coconut kód
    /// </summary>
    public string CoconutKod
    {
      get { return m_strCoconutCode; }
      set { m_strCoconutCode = value; }
    }

    /// <summary>
    /// Jméno manažera
    /// </summary>
    public string ManagerName
    {
      get { return m_strManagerName; }
      set { m_strManagerName = value; }
    }

    /// <summary>
    /// Poznámka
    /// </summary>
    public string Poznamka
    {
      get { return m_strPoznamka; }
      set { m_strPoznamka = value; }
    }

    /// <summary>
    /// Tiger Typ
    /// </summary>
    public string TigerType
    {
      get { return m_strTigerType; }
      set { m_strTigerType = value; }
    }

    /// <summary>
    /// Rating model
    /// </summary>
    public string RatingModel
    {
      get { return m_strRatingModel; }
      set { m_strRatingModel = value; }
    }

    /// <summary>
    /// Schválený rating
    /// </summary>
    public string ApprovedRating
    {
      get { return m_strApprovedRating; }
      set { m_strApprovedRating = value; }
    }

    /// <summary>
    /// Datum schválení ratingu
    /// </summary>
    public DateTime? RatingApprovalDate
    {
      get { return this.m_oRatingApprovalDate; }
      set { this.m_oRatingApprovalDate = value; }
    }

    /// <summary>
    /// Příznak nekonzistence kompletního konsolidátu koncentrace
    /// </summary>
    public bool Nekonzistentni
    {
      // Only "Y" counts as true; the empty string loaded for a NULL column reads as false.
      get { return this.m_strNekonzistentni == "Y"; }
      set { this.m_strNekonzistentni = value ? "Y" : "N"; }
    }

    /// <summary>
    /// Příznak zda je členem business zpojení konsolidace koncentrace
    /// </summary>
    public bool Kotovany
    {
      get { return this.m_strKotovany == "Y"; }
      set { this.m_strKotovany = value ? "Y" : "N"; }
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Prazdny
    /// </summary>
    protected MnozinovySubjekt()
    {
    }

    /// <summary>
    /// Inicializuje novou instanci objektu MnozinovySubjekt
    /// </summary>
    /// <param name="oTypMnoziny"></param>
    /// <param name="strNazev"></param>
    public MnozinovySubjekt(TypMnoziny oTypMnoziny, string strNazev)
      : base(SUzel.UzelTyp.VyctovaMnozina)
    {
      // A null oTypMnoziny throws here. The id stays 0 until the first Ulozit, which treats 0 as a
      // new object.
      m_nTypMnozinyId = oTypMnoziny.TypMnozinyId;
      m_strNazev = strNazev;
      m_eStav = DbData.StavObjektu.Aktivni;
    }

    /// <summary>
    /// Inicializuje novou instanci objektu MnozinovySubjekt
    /// </summary>
    /// <param name="nSubjektId">ID Množinového subjektu</param>
    /// <param name="oTran"></param>
    public MnozinovySubjekt(int nSubjektId, OracleTransaction oTran)
    {
      // Ids must be positive; the data is loaded from the view at once.
      if (nSubjektId <= 0)
        throw new ArgumentException("nSubjektId");

      m_nObjektId = nSubjektId;
      NactiDataObjektu(oTran);
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Ulozit
    /// </summary>
    /// <param name="oTrans"></param>
    public override void Ulozit(OracleTransaction oTrans)
    {
      try
      {
        ArrayList oInParams = new ArrayList();
        // The order of these parameters must match the package procedure's signature.
        oInParams.Add(m_nObjektId);
        // An empty code is sent as null so the package can assign one; it is read back from ACODE
        // below. The Coconut code is sent the same way.
        oInParams.Add((m_strKod != null && m_strKod.Length > 0) ? m_strKod : null);
        oInParams.Add(m_nTypMnozinyId);
        oInParams.Add(m_nCountryOfRiskId);
        oInParams.Add(m_nGamsFingerId);
        oInParams.Add(m_strNazev);
        oInParams.Add((m_strCoconutCode != null && m_strCoconutCode.Length > 0) ? m_strCoconutCode : null);
        oInParams.Add(m_strManagerName);
        oInParams.Add((int)m_eStav);
        oInParams.Add(m_nPrimaryCareLPAM);
        oInParams.Add(m_nPrimaryCareRM);
        oInParams.Add(m_nPrimaryCareRA);
        oInParams.Add(m_strPoznamka);

        Hashtable oOutParams;
				Ulozit("MNOZINOVY_SUBJEKT_PKG.ulozit", oInParams, out oOutParams, oTrans);
        // 0 means the row did not exist yet; the id generated by the package comes back in
        // ASUBJEKTID.
        if (m_nObjektId == 0)
          m_nObjektId = Convert.ToInt32(oOutParams["ASUBJEKTID"]);
        if (m_strKod == null || m_strKod.Length == 0)
          m_strKod = Convert.ToString(oOutParams["ACODE"]);
      }
      catch (Exception ex)
      {
        string strMesage = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_SAVE_GROUP_SUBJECT");
        throw new ApplicationException(strMesage, ex);
      }
    }

    /// <summary>
    /// Zrušit existující vazbu (Delete)
    /// </summary>
    /// <param name="oTran"></param>
    public override void Zrusit(OracleTransaction oTran)
    {
      try
      {
        // Only active objects are cancelled; on an inactive one the call does nothing. Links are
        // cancelled first, each with this object's CoreData, and only then is the state saved as
        // inactive.
        if (m_eStav == DbData.StavObjektu.Aktivni)
        {
          ICollection oSeznamVazeb = VratitSeznamVazeb(true, null, null, oTran);
          foreach (MnozinovySubjektVazba oVazba in oSeznamVazeb)
          {
            oVazba.CoreData = this.CoreData;
            oVazba.Zrusit(oTran);
          }
          this.m_eStav = DbData.StavObjektu.Neaktivni;
          this.Ulozit(oTran);
        }
      }
      catch (Exception ex)
      {
        string strMesage = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_CANCEL_ATRIBUT_SUBJEKT");
        throw new ApplicationException(strMesage, ex);
      }
    }

    /// <summary>
    /// Načte data objektu z readeru
    /// </summary>
    /// <param name="oReader"></param>
    /// <param name="oColumnsMap"></param>
    /// <returns></returns>
    internal static DbData NactiDataObjektu(OracleDataReader oReader, Hashtable oColumnsMap)
    {
      MnozinovySubjekt oSubjektDat = new MnozinovySubjekt();
      oSubjektDat.NactiDataObjektuInternal(oReader, oColumnsMap);
      return oSubjektDat;
    }

    /// <summary>
    /// GetReaderParam
    /// </summary>
    /// <param name="strView"></param>
    /// <param name="strPodminka"></param>
    /// <param name="strRazeni"></param>
    protected override void GetReaderParam(out string strView, out string strPodminka, out string strRazeni)
    {
      strView = OBJ_TYPE;
      strPodminka = H_S_SUBJEKT_ID + "=" + m_nObjektId;
      strRazeni = null;
    }

    /// <summary>
    /// Načte data objektu z readeru
    /// </summary>
    /// <param name="oReader"></param>
    /// <param name="oColumnsMap"></param>
    protected override void NactiDataObjektuInternal(OracleDataReader oReader, Hashtable oColumnsMap)
    {
      try
      {
        // Type id, name and state have no NULL check, so a NULL there ends in the wrapped
        // exception. Other columns fall back to 0, "" or null.
        m_nTypMnozinyId = oReader.GetInt32(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_TYP_MNOZINY_ID, oColumnsMap));
        m_strNazev = oReader.GetString(DbData.VratPoradiSloupce(H_S_NAZEV, oColumnsMap));
        
        m_nCountryOfRiskId = 0;
        if (!(oReader.IsDBNull(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_COUNTRY_OF_RISK_ID, oColumnsMap))))
          m_nCountryOfRiskId = oReader.GetInt32(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_COUNTRY_OF_RISK_ID, oColumnsMap));

        m_nGamsFingerId = 0;
        if (!(oReader.IsDBNull(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_GAMSFINGER_ID, oColumnsMap))))
          m_nGamsFingerId = oReader.GetInt32(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_GAMSFINGER_ID, oColumnsMap));

        m_nPrimaryCareLPAM = 0;
        if (!(oReader.IsDBNull(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_PRIMARYCARELPAM_ID, oColumnsMap))))
          m_nPrimaryCareLPAM = oReader.GetInt32(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_PRIMARYCARELPAM_ID, oColumnsMap));

        m_nPrimaryCareRM = 0;
        if (!(oReader.IsDBNull(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_PRIMARYCARERM_ID, oColumnsMap))))
          m_nPrimaryCareRM = oReader.GetInt32(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_PRIMARYCARERM_ID, oColumnsMap));

        m_nPrimaryCareRA = 0;
        if (!(oReader.IsDBNull(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_PRIMARYCARERA_ID, oColumnsMap))))
          m_nPrimaryCareRA = oReader.GetInt32(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_PRIMARYCARERA_ID, oColumnsMap));

        m_strKod = "";
        if (!(oReader.IsDBNull(DbData.VratPoradiSloupce(H_S_KOD, oColumnsMap))))
          m_strKod = oReader.GetString(DbData.VratPoradiSloupce(H_S_KOD, oColumnsMap));

        m_strCoconutCode = "";
        if (!(oReader.IsDBNull(DbData.VratPoradiSloupce(H_S_COCONUT_KOD, oColumnsMap))))
          m_strCoconutCode = oReader.GetString(DbData.VratPoradiSloupce(H_S_COCONUT_KOD, oColumnsMap));

        m_strManagerName = "";
        if (!(oReader.IsDBNull(DbData.VratPoradiSloupce(H_S_MANAGER_NAME, oColumnsMap))))
          m_strManagerName = oReader.GetString(DbData.VratPoradiSloupce(H_S_MANAGER_NAME, oColumnsMap));

        m_strPoznamka = "";
        if (!(oReader.IsDBNull(DbData.VratPoradiSloupce(H_S_POZNAMKA, oColumnsMap))))
          m_strPoznamka = oReader.GetString(DbData.VratPoradiSloupce(H_S_POZNAMKA, oColumnsMap));

        m_strTigerType = "";
        if (!oReader.IsDBNull(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_TIGERTYPE, oColumnsMap)))
          m_strTigerType = oReader.GetString(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_TIGERTYPE, oColumnsMap));

        m_strRatingModel = "";
        if (!oReader.IsDBNull(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_RATINGMODEL, oColumnsMap)))
          m_strRatingModel = oReader.GetString(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_RATINGMODEL, oColumnsMap));

        m_strApprovedRating = "";
        if (!oReader.IsDBNull(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_APPROVEDRATING, oColumnsMap)))
          m_strApprovedRating = oReader.GetString(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_APPROVEDRATING, oColumnsMap));

        m_oRatingApprovalDate = null;
        if (!oReader.IsDBNull(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_RATINGAPPROVALDATE, oColumnsMap)))
          m_oRatingApprovalDate = oReader.GetDateTime(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_RATINGAPPROVALDATE, oColumnsMap));

        m_strNekonzistentni = "";
        if (!oReader.IsDBNull(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_NEKONZISTENTNI, oColumnsMap)))
          m_strNekonzistentni = oReader.GetString(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_NEKONZISTENTNI, oColumnsMap));

        m_strKotovany = "";
        if (!oReader.IsDBNull(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_KOTOVANY, oColumnsMap)))
          m_strKotovany = oReader.GetString(DbData.VratPoradiSloupce(MnozinovySubjekt.H_S_KOTOVANY, oColumnsMap));
        
        m_eStav = (DbData.StavObjektu)oReader.GetInt32(DbData.VratPoradiSloupce(H_S_STAV, oColumnsMap));
        // The base class reads its own columns after the fields here are set.
        base.NactiDataObjektuInternal(oReader, oColumnsMap);
      }
      catch (Exception ex)
      {
        string strMesage = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_DATA");
        throw new ApplicationException(strMesage, ex);
      }
    }

    #region Static Methods
    /// <summary>
    /// VratitNazev
    /// </summary>
    /// <param name="nObjektId"></param>
    /// <param name="oTran"></param>
    /// <returns></returns>
    public static string VratitNazev(int nObjektId, OracleTransaction oTran)
    {
      // Uses the transaction's connection when one is given; the connection is closed at the end
      // only if this method opened it.
      OracleConnection oConn;
      bool bOpenedConnWasOpened = false;
      if (oTran != null)
        oConn = oTran.Connection;
      else
        oConn = OracleHelper.GetConnection();

      if (oConn == null)
        throw new ApplicationException(ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_OBTAIN_CONNECTION"));

      OracleDataReader oReader = null; string strCondition = "";
      try
      {
        if (oConn.State != ConnectionState.Open)
        {
          oConn.Open();
          bOpenedConnWasOpened = true;
        }
        else
          bOpenedConnWasOpened = false;

        strCondition = MnozinovySubjekt.H_S_SUBJEKT_ID + "=" + nObjektId.ToString();
        oReader = ExecuteReader(oConn, OBJ_TYPE, strCondition, null, oTran);
        // HasRows does not move to the first row; Read is needed before GetString.
        if (oReader.HasRows && oReader.Read())
        {
          Hashtable oColumnsMap;
          OracleHelper.MapReaderColumns(oReader, out oColumnsMap);
          return oReader.GetString(DbData.VratPoradiSloupce(H_S_NAZEV, oColumnsMap));
        }

        throw new NoDataFoundException(OBJ_TYPE, strCondition);
      }
      catch (NoDataFoundException)
      {
        // Rethrown unwrapped so callers can tell a missing row from other errors, which are
        // wrapped below.
        throw;
      }
      catch (Exception ex) //logování a propagace chyby
      {
        string strMesage = string.Format(ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_DATA"), OBJ_TYPE, strCondition);
        throw new ApplicationException(strMesage, ex);
      }
      finally
      {
        if (oReader != null && oReader.IsClosed == false) oReader.Close();
        if (bOpenedConnWasOpened == true && oConn != null)
          if (oConn.State != ConnectionState.Closed)
            oConn.Close();
      }
    }

    /// <summary>
    /// Predek
    /// </summary>
    /// <param name="oTran"></param>
    /// <returns></returns>
    public override ArrayList VratitSeznamPrimychPredku(OracleTransaction oTran)
    {
      // A set subject has no direct ancestors or descendants here: always an empty list, never
      // null.
      return new ArrayList(0);
    }


    /// <summary>
    /// Potomek
    /// </summary>
    /// <param name="oTran"></param>
    /// <returns></returns>
    public override ArrayList VratitSeznamPrimychPotomku(OracleTransaction oTran)
    {
      return new ArrayList(0);
    }
    #endregion

    #region Další veřejné metody
    private static ArrayList VratitSeznam(string strPodminka, string strRazeni, OracleTransaction oTran)
    {
      return DbData.VratitSeznam(OBJ_TYPE, strPodminka, strRazeni, new DbData.NactiDataObjektuDelegate(NactiDataObjektu), oTran);
    }

    /// <summary>
    /// Vrátí seznam objektů
    /// </summary>
    /// <param name="bPouzeNezrusene"></param>
    /// <param name="strPodminka"></param>
    /// <param name="strRazeni"></param>
    /// <param name="oTran"></param>
    /// <returns></returns>
    public static ArrayList VratitSeznam(bool bPouzeNezrusene, string strPodminka, string strRazeni, OracleTransaction oTran)
    {
      StringBuilder sbPodminka = new StringBuilder();
      // Example: bPouzeNezrusene true with strPodminka "A OR B" gives "<state column>=<Aktivni>
      // AND (A OR B)". The parentheses keep the caller's OR from escaping the state filter. With
      // neither input, the condition is empty.
      if (bPouzeNezrusene == true)
        sbPodminka.Append(H_S_STAV + "=" + Convert.ToInt32(DbData.StavObjektu.Aktivni).ToString());

      if (strPodminka != null && strPodminka.Length > 0)
      {
        if (sbPodminka.Length > 0)
          sbPodminka.Append(" AND ");
        sbPodminka.Append("(" + strPodminka + ")");
      }
      return VratitSeznam(sbPodminka.ToString(), strRazeni, oTran);
    }

    /// <summary>
    /// Vrátí seznam objektů pro složku
    /// </summary>
    /// <param name="oTypMnoziny"></param>
    /// <param name="bPouzeNezrusene"></param>
    /// <param name="strPodminka"></param>
    /// <param name="strRazeni"></param>
    /// <param name="oTran"></param>
    /// <returns></returns>
    public static ArrayList VratitSeznam(TypMnoziny oTypMnoziny, bool bPouzeNezrusene, string strPodminka, string strRazeni, OracleTransaction oTran)
    {
      StringBuilder sbPodminka = new StringBuilder();
      // The type filter comes first, and the overload above wraps the whole condition again, e.g.
      // "<state column>=<Aktivni> AND (TYPMNOZINYID=5 AND (A))".
      sbPodminka.Append(H_S_TYP_MNOZINY_ID + "=" + oTypMnoziny.TypMnozinyId.ToString());
      if (strPodminka != null && strPodminka.Length > 0)
      {
        if (sbPodminka.Length > 0)
          sbPodminka.Append(" AND ");
        sbPodminka.Append("(" + strPodminka + ")");
      }
      return VratitSeznam(bPouzeNezrusene, sbPodminka.ToString(), strRazeni, oTran);
    }

    /// <summary>
    /// Vrátí seznam objektů ve složce vyhovující filtračním podmínkám
    /// </summary>
    /// <param name="strCondition"></param>
    /// <param name="oTran"></param>
    /// <returns></returns>
    public static ArrayList VyhledatObjekt(string strCondition, OracleTransaction oTran)
    {
      StringBuilder sbPodminka = new StringBuilder();
      // A search always returns active objects only, with no ordering.
      sbPodminka.Append(MnozinovySubjekt.H_S_STAV + "=" + Convert.ToInt32(DbData.StavObjektu.Aktivni));
      if (strCondition != null && strCondition.Length > 0)
      {
        sbPodminka.Append(" AND ");
        sbPodminka.Append("(" + strCondition + ")");
      }
      return VratitSeznam(sbPodminka.ToString(), null, oTran);
    }

    /// <summary>
    /// Určuje, zda je množinový subjekt součástí <paramref name="oSubjekt"/>. Je-li zadáno <paramref name="oTran"/>, je v ní registrováno načítání z DB.
    /// </summary>
    /// <param name="oSubjekt"></param>
    /// <param name="oTran"></param>
    /// <returns></returns>
    public bool ObsahujePrvek(ZakladniSubjekt oSubjekt, OracleTransaction oTran)
    {
      return ObsahujePrvek(this.m_nObjektId, oSubjekt.SubjektId, oTran);
    }

    /// <summary>
    /// Přidá prvek <paramref name="oSubjekt"/>. Zadaná síla a priznak vazby platí pro otce na levé uzině dané vazbové hrany.
    /// </summary>
    /// <param name="oSubjekt"></param>
    /// <param name="fSilaVazby"></param>
    /// <param name="nPriznakVazby"></param>
    /// <param name="nDuvodVazbyId">ID důvodu vazby</param>
    /// <param name="oTran"></param>
    public void PridatPrvek(ZakladniSubjekt oSubjekt, float fSilaVazby, int nPriznakVazby, int nDuvodVazbyId, OracleTransaction oTran)
    {
      // VratitVazbu returns the stored link or a new unsaved one, so this call both adds and
      // updates.
      MnozinovySubjektVazba oVazba = this.VratitVazbu(oSubjekt, oTran);
      oVazba.CoreData = this.CoreData;
      oVazba.Aktualizovat(fSilaVazby, nPriznakVazby, nDuvodVazbyId, oTran);
    }

    public void OdstranitPrvek(int nSubjektId, OracleTransaction oTran)
    {
      ZakladniSubjekt oSubjekt = new ZakladniSubjekt(nSubjektId, oTran);
      MnozinovySubjektVazba oVazba = this.VratitVazbu(oSubjekt, oTran);
      oVazba.CoreData = this.CoreData;
      oVazba.Zrusit(oTran);
    }

    /// <summary>
    /// Ziska zda existuje vazba mezi zadaným subjektem a skupinou. 
    /// </summary>
    /// <param name="MnozinovySubjektId"></param>
    /// <param name="ZakladniSubjektId"></param>
    /// <returns></returns>
    public static bool ObsahujePrvek(int MnozinovySubjektId, int ZakladniSubjektId)
    {
      return ObsahujePrvek(MnozinovySubjektId, ZakladniSubjektId, null);
    }

    /// <summary>
    /// Ziska zda existuje vazba mezi zadaným subjektem a skupinou. 
    /// </summary>
    /// <param name="MnozinovySubjektId"></param>
    /// <param name="ZakladniSubjektId"></param>
    /// <param name="oTran"></param>
    /// <returns></returns>
    public static bool ObsahujePrvek(int MnozinovySubjektId, int ZakladniSubjektId, OracleTransaction oTran)
    {
      OracleConnection oConn;
      bool bOpenedConnWasOpened = false;
      if (oTran != null)
        oConn = oTran.Connection;
      else
        oConn = OracleHelper.GetConnection();

      if (oConn == null)
        throw new ApplicationException(ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_OBTAIN_CONNECTION"));

      OracleDataReader oReader = null;
      try
      {
        if (oConn.State != ConnectionState.Open)
        {
          oConn.Open();
          bOpenedConnWasOpened = true;
        }
        else
          bOpenedConnWasOpened = false;

        StringBuilder sbPodminka = new StringBuilder();
        sbPodminka.Append("MNOZINOVYSUBJEKTID");
        sbPodminka.Append("=");
        sbPodminka.Append(MnozinovySubjektId.ToString());
        sbPodminka.Append(" AND ");
        sbPodminka.Append("ZAKLADNISUBJEKTID");
        sbPodminka.Append("=");
        sbPodminka.Append(ZakladniSubjektId.ToString());
        sbPodminka.Append(" AND ");
        sbPodminka.Append(H_S_STAV);
        sbPodminka.Append("=");
        sbPodminka.Append(Convert.ToInt32(DbData.StavObjektu.Aktivni).ToString());

        // Only an active link counts. HasRows is enough here; no row is read.
        oReader = ExecuteReader(oConn, "MNOZINOVYSUBJEKTVAZBA", sbPodminka.ToString(), null, oTran);
        if (oReader.HasRows)
          return true;
        else
          return false;
      }
      catch (Exception ex)
      {
        //logování a propagace chyby
        string strMessage = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_BASIC_SUBJECT");
        // Failures to open the connection are wrapped here as well.
        throw new ApplicationException(strMessage, ex);
      }
      finally
      {
        if (oReader != null && oReader.IsClosed == false) oReader.Close();
        if (bOpenedConnWasOpened == true && oConn != null)
          if (oConn.State != ConnectionState.Closed)
            oConn.Close();
      }
    }

    public ICollection VratitSeznamZS()
    {
      return VratitSeznamZS(null);
    }

    public ICollection VratitSeznamZS(OracleTransaction oTran)
    {
      ArrayList oSeznamZS = new ArrayList();
      // Only active elements; their Subjekt values are returned in list order.
      foreach (MnozinovySubjektPrvek oVazba in VratitSeznamPrvku(true, null, null, oTran))
      {
        oSeznamZS.Add(oVazba.Subjekt);
      }
      return oSeznamZS;
    }

    public MnozinovySubjektVazba VratitVazbu(ZakladniSubjekt oSubjekt, OracleTransaction oTran)
    {
      // zkusí načíst vazbu mezi danými subjekty, pokud neexistuje vytvoří instanci nové vazby (data zůstanou nenačtena)
      MnozinovySubjektVazba oVazba;
      try
      {
        // Only a missing row leads to a new, unsaved link; other errors propagate.
        oVazba = new MnozinovySubjektVazba(this.SubjektId, oSubjekt.SubjektId, oTran);
      }
      catch (NoDataFoundException)
      {
        oVazba = new MnozinovySubjektVazba(this, oSubjekt);
      }
      oVazba.CoreData = this.CoreData;
      return oVazba;
    }

    public MnozinovySubjektVazba VratitVazbu(int nSubjektId, OracleTransaction oTran)
    {
      // zkusí načíst vazbu mezi danými subjekty, pokud neexistuje vytvoří instanci nové vazby (data zůstanou nenačtena)
      MnozinovySubjektVazba oVazba;
      try
      {
        oVazba = new MnozinovySubjektVazba(m_nObjektId, nSubjektId, oTran);
      }
      catch (NoDataFoundException)
      {
        // Same rule as above, but the new link is built from ids only.
        oVazba = new MnozinovySubjektVazba(m_nObjektId, nSubjektId);
      }
      oVazba.CoreData = this.CoreData;
      return oVazba;
    }

    /// <summary>
    /// Odebere všechny prvky ze <paramref name="oZdrojovaMnozina"/> a přidá je do <paramref name="oCilovaMnozina"/> ve formě otce na druhé uzlině dané vazbové hrany.
    /// </summary>
    /// <param name="oZdrojovaMnozina"></param>
    /// <param name="oCilovaMnozina"></param>
    /// <param name="oCoreData"></param>
    public static void PresunoutPrvky(MnozinovySubjekt oZdrojovaMnozina, MnozinovySubjekt oCilovaMnozina, CoreData oCoreData)
    {
      PresunoutPrvky(oZdrojovaMnozina, oCilovaMnozina, null, oCoreData);
    }

    /// <summary>
    /// Odebere vazby na původní subjekty se seznamem ID z <paramref name="oZdrojovaMnozina"/> a přidá s nimi vazby na <paramref name="oCilovaMnozina"/> ve formě otce na druhé uzlině dané vazbové hrany.
    /// </summary>
    /// <param name="oZdrojovaMnozina"></param>
    /// <param name="oCilovaMnozina"></param>
    /// <param name="arrSubjektId"></param>
    /// <param name="oCoreData"></param>
    public static void PresunoutPrvky(MnozinovySubjekt oZdrojovaMnozina, MnozinovySubjekt oCilovaMnozina, ArrayList arrSubjektId, CoreData oCoreData)
    {
      // načtení všech aktivních vazeb cílové množiny
      ICollection colCilVazby = oCilovaMnozina.VratitSeznamVazeb(true, null, null, null);
      // načtení všech aktivních vazeb zdrojové množiny
      ICollection colZdrVazby = oZdrojovaMnozina.VratitSeznamVazeb(true, null, null, null);
      // uložiště vazeb ze zdrojové množiny
      Hashtable htbZdrVazby;

      // The size is only a capacity hint. Both link lists were read outside any transaction,
      // before the one opened below.
      if (arrSubjektId == null)
        // převod všech vazeb zdrojové množiny do hashtable, kde klíč = ID subjektu; hodnota = vazba
        htbZdrVazby = new Hashtable(colZdrVazby.Count);
      else
        htbZdrVazby = new Hashtable(arrSubjektId.Count);

      foreach (MnozinovySubjektVazba oVazba in colZdrVazby)
      {
        // Ids are matched with ArrayList.Contains, i.e. Equals on boxed values, so arrSubjektId
        // must hold values of the same type as SubjektId.
        if (arrSubjektId == null ||
          arrSubjektId.Contains(oVazba.SubjektId))
        {
          htbZdrVazby[oVazba.SubjektId] = oVazba;
        }
      }

      // postupné prohledávání prvků cílové množiny
      foreach (MnozinovySubjektVazba oCilVazba in colCilVazby)
      {
        // Subjects present only in the target set are not in the table and stay untouched. For a
        // subject in both sets, the same set type sums the strengths, e.g. 30 + 20 = 50; different
        // types keep the target's strength.
        MnozinovySubjektVazba oZdrojVazba = htbZdrVazby[oCilVazba.SubjektId] as MnozinovySubjektVazba;
        // pokud se vyhledaný prvek z cílové množiny vyskytuje i ve zdrojové množině
        if (oZdrojVazba != null)
        {
          // pokud jsou jenu typu a společné vlastnosti dané vazby se sčítají: síla vazby, příznak vazby
          if (oZdrojovaMnozina.TypMnozinyId == oCilovaMnozina.TypMnozinyId)
          {
            // sčítání síly vazby
            oZdrojVazba.SilaVazby += oCilVazba.SilaVazby;
          }
          else
          {
            // přepsání síly vazby výsledkem z cílové množiny
            oZdrojVazba.SilaVazby = oCilVazba.SilaVazby;
          }

          // sčítání příznaků vazby
          if (oZdrojVazba.PriznakVazby < oCilVazba.PriznakVazby)
          {
            // The flag takes the larger of the two values.
            oZdrojVazba.PriznakVazby = oCilVazba.PriznakVazby;
          }

          // segregace DuvodVazby - převezmu, je-li uživatelem vyplněn
          if (oCilVazba.DuvodVazbyId > 0)
          {
            // The target's reason replaces the source's only when it is set (> 0).
            oZdrojVazba.DuvodVazbyId = oCilVazba.DuvodVazbyId;
          }

          // přepsání vazby v hashtable první mnžiny
          htbZdrVazby[oCilVazba.SubjektId] = oZdrojVazba;
        }
      }

      // The move runs on its own connection and transaction, separate from any caller's, so either
      // all links move or none do.
      OracleConnection oConn = OracleHelper.GetConnection();
      oConn.Open();
      OracleTransaction oTran = null;
      try
      {
        // otevíráme transakci
        oTran = oConn.BeginTransaction();

        // projít všechny prvky s vazby a nacachovat
        foreach (MnozinovySubjektVazba oVazba in htbZdrVazby.Values)
        {

          // nacachuj vazby a vytvoř chybějící hrany na cilove mnozine
          MnozinovySubjektVazba oZdrojovaMnozinovaVazba = oCilovaMnozina.VratitVazbu(oVazba.SubjektId, oTran);
          // For each subject the target link is written before the source link is cancelled; a
          // failure at any step rolls back the whole move.
          oZdrojovaMnozinovaVazba.CoreData = oCoreData;
          oZdrojovaMnozinovaVazba.Aktualizovat(oVazba.SilaVazby, oVazba.PriznakVazby, oVazba.DuvodVazbyId, oTran);

          // udal vazby ze zdrojove mnoziny
          MnozinovySubjektVazba oMnozinaVazba = oZdrojovaMnozina.VratitVazbu(oVazba.SubjektId, oTran);
          oMnozinaVazba.CoreData = oCoreData;
          oMnozinaVazba.Zrusit(oTran);
        }
        oTran.Commit();
      }
      catch
      {
        if (oTran != null)
          oTran.Rollback();
        // A bare throw keeps the original stack trace.
        throw;
      }
      finally
      {
        if (oConn != null)
          if (oConn.State != ConnectionState.Closed)
            oConn.Close();
      }
    }

    /// <summary>
    /// Získá seznam vazeb ( skupin a skupin ZS )
    /// </summary>
    /// <param name="bPouzeNezrusene"></param>
    /// <param name="strPodminka"></param>
    /// <param name="strRazeni"></param>
    /// <param name="oTran"></param>
    /// <returns></returns>
    public ArrayList VratitSeznamPrvku(bool bPouzeNezrusene, string strPodminka, string strRazeni, OracleTransaction oTran)
    {
      StringBuilder sbPodminka = new StringBuilder();
      // Returns element objects (MnozinovySubjektPrvek) of this set; VratitSeznamVazeb below uses
      // the same filter but returns link objects.
      sbPodminka.Append("MNOZINOVYSUBJEKTID" + "=" + m_nObjektId.ToString());
      if (strPodminka != null && strPodminka.Length > 0)
      {
        sbPodminka.Append(" AND ");
        sbPodminka.Append("(" + strPodminka + ")");
      }
      return MnozinovySubjektPrvek.VratitSeznam(bPouzeNezrusene, sbPodminka.ToString(), strRazeni, oTran);
    }

    public ICollection VratitSeznamVazeb(bool bPouzeNezrusene, string strPodminka, string strRazeni, OracleTransaction oTran)
    {
      StringBuilder sbPodminka = new StringBuilder();
      sbPodminka.Append("MNOZINOVYSUBJEKTID" + "=" + m_nObjektId.ToString());
      if (strPodminka != null && strPodminka.Length > 0)
      {
        sbPodminka.Append(" AND ");
        sbPodminka.Append("(" + strPodminka + ")");
      }
      return MnozinovySubjektVazba.VratitSeznam(bPouzeNezrusene, sbPodminka.ToString(), strRazeni, oTran);
    }

    public bool JeMozneOdebratSubjekt(ZakladniSubjekt oSubjekt, OracleTransaction oTran)
    {
      return JeMozneOdebratSubjekt(oSubjekt.SubjektId, oTran);
    }

    public bool JeMozneOdebratSubjekt(int nSubjektId, OracleTransaction oTran)
    {
      bool bResult = true;

      // Only ESSK sets restrict removal; for other types the result is always true. Removal is
      // refused when this set's share is partial, e.g. 60 (0 and 100 pass), or when the flag is 1
      // and more than one share entry is returned.
      if (this.TypMnoziny.Kod == "ESSK") // jedná se o konsolidát a musí být zachován, pokud není 100% vlastník
      {
        ZakladniSubjekt oZakladniSubjekt = new ZakladniSubjekt(nSubjektId, oTran);
        ICollection colPodily = oZakladniSubjekt.VratitPodilyVeSkupinach(oTran);
        foreach (MnozinovySubjektPrvek oVazba in colPodily)
        {
          if (oVazba.MnozinaId == this.m_nObjektId)
          {
            if (oVazba.SilaVazby > 0 && oVazba.SilaVazby < 100)
            {
              bResult = false;
              break;
            }
            if (oVazba.PriznakVazby == 1 && colPodily.Count > 1)
            {
              bResult = false;
              break;
            }
          }
        }
      }

      return bResult;
    }

    public static ArrayList VratitPodilySubjektu(ZakladniSubjekt oSubjekt, OracleTransaction oTran)
    {
      return MnozinovySubjekt.VratitPodilySubjektu(oSubjekt.SubjektId, oTran);
    }

    public static ArrayList VratitPodilySubjektu(int nSubjektId, OracleTransaction oTran)
    {
      StringBuilder sbPodminka = new StringBuilder();
      sbPodminka.Append(MnozinovySubjekt.H_S_SUBJEKT_ID + "=" + nSubjektId.ToString());

      // Only active elements, across all sets that contain the subject.
      return MnozinovySubjektPrvek.VratitSeznam(true, sbPodminka.ToString(), null, oTran);
    }

    public static ArrayList VratitPodilySubjektu(ZakladniSubjekt oSubjekt, TypMnoziny oTypMnoziny, OracleTransaction oTran)
    {
      StringBuilder sbPodminka = new StringBuilder();
      sbPodminka.Append(MnozinovySubjekt.H_S_SUBJEKT_ID + "=" + oSubjekt.SubjektId.ToString());
      sbPodminka.Append(" AND ");
      sbPodminka.Append(MnozinovySubjekt.H_S_TYP_MNOZINY_ID + "=" + oTypMnoziny.TypMnozinyId.ToString());

      return MnozinovySubjektPrvek.VratitSeznam(true, sbPodminka.ToString(), null, oTran);
    }

    public static bool OveritVazby(TypMnoziny oTypMnoziny, ArrayList oSeznamVazeb)
    {
      bool bResult = true;
      // For ESSK the strengths must add up to 0 or to 100 within 0.001: 60 + 40 passes, 60 + 30
      // fails, and an empty list passes. Other set types always pass.
      if (oTypMnoziny.Kod == "ESSK") // jedná se o konsolidát a musí být zachován, pokud není 100% vlastník
      {
        // test zda jsou vazby v pořádku
        double fCelkem = 0;

        foreach (MnozinovySubjektVazba oVazba in oSeznamVazeb)
        {
          fCelkem += oVazba.SilaVazby;
        }

        if (fCelkem != 0 && Math.Abs(fCelkem - 100) > 0.001)
        {
          bResult = false;
        }
      }

      return bResult;
    }

    #endregion


    #endregion
  }
}
