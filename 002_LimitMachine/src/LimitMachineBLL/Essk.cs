using System;
using System.Data;
using System.Data.OracleClient;
using System.Collections;
using System.Text;
using calvoLia.LimitMachine.LimitMachineBLL;

namespace calvoLia.LimitMachine.LimitMachineBLL
{
	/// <summary>
	/// Rodič je primárně ESST (Hlavní skupina).
	/// </summary>
	[Serializable]
	public class Essk : MnozinovySubjekt
	{
		/// <summary>
		/// Name of the view read by OpenView. Single objects are selected by LOCALID.
		/// </summary>
		private static string OBJ_TYPE = "ESSK";
        public static string UG_ESSK_READ = "ESSK_READER";
        public static string UG_ESSK_SUGGEST = "ESSK_SUGGESTER";
        public static string UG_ESSK_WRITE = "ESSK_WRITER";
        public static string UG_ESSK_GESTOR = "ESSK_GESTOR";
        public static string UG_ESSK_ADMIN = "ESSK_ADMIN";
        public static string UG_ESSK_EDITLIMITINFO = "ESSK_LIMITINFOEDITOR";
        public static string UG_ESSK_CREATESUBJECT = "ESSK_CREATESUBJECT";
        public static string UG_ESSK_QUOTEDADMIN = "ESSK_QUOTEDADMIN";

		/// <summary>
		/// Used only by NactiDataObjektu, which fills every field from the reader.
		/// </summary>
		private Essk()
		{
			// prázdný konstruktor není dovolen			
		}
		
		/// <summary>
		/// Konstruktor - založení nového objektu pro určitý typ množiny a 
		/// s názvem dle parametru; přidělení ID se nyní neprovádí. 
		/// </summary>
		/// <param name="strNazev">Název subjektu</param>
		public Essk (string strNazev)
			: base(TypMnoziny.VratitTypMnoziny("ESSK"), strNazev)
		{
		}

		/// <summary>
		/// Inicializační konstruktor - načtení skupiny dle ID subjektu.
		/// </summary>
		/// <param name="nSubjektId">ID subjektu skupiny.</param>
		/// <param name="oTran">Databázová transakce, může být null.</param>
		public Essk (int nSubjektId,OracleTransaction oTran)
			: base(nSubjektId,oTran)
		{
		}

		/// <summary>
		/// Načtení seznamu skupin podle zadaných kritérií.
		/// </summary>
		/// <param name="strPodminka">Podmínka klauzule 'WHERE'.</param>
		/// <param name="strRazeni">Podmínka klauzule 'ORDER BY'.</param>
		/// <param name="oTran">Použitá transakce pro databázové akce.</param>
		/// <returns>Kolekce objektů typu Essk, nevrací se null, kolekce je uspořádaná.</returns>
		private static ArrayList VratitSeznam (string strPodminka, string strRazeni, OracleTransaction oTran)
		{
			return VratitSeznam (OBJ_TYPE, strPodminka, strRazeni, new NactiDataObjektuDelegate (NactiDataObjektu), oTran);
		}

		/// <summary>
		/// Načtení seznamu skupin podle filtru.
		/// </summary>
		/// <param name="bPouzeNezrusene">True pro zobrazení pouze nezrušených skupin, jinak false. </param>
		/// <param name="strPodminka"></param>
		/// <param name="strRazeni"></param>
		/// <param name="oTran">Databázová transakce, může být null. </param>
		/// <returns></returns>
		public static ArrayList VratitSeznam (bool bPouzeNezrusene, string strPodminka, string strRazeni, OracleTransaction oTran)
		{
			StringBuilder strbPodminka = new StringBuilder ();
			// Example: true with the condition "A=1 OR B=2" gives "STAV=1 AND (A=1 OR B=2)".
			if (bPouzeNezrusene)
				strbPodminka.Append ("STAV=" + Convert.ToInt32 (StavObjektu.Aktivni));

			if ((strPodminka != null) && (strPodminka.Length > 0))
			{
				if (strbPodminka.Length > 0) strbPodminka.Append (" AND ");
				// The parentheses keep an OR in the caller's condition from escaping the STAV
				// filter.
				strbPodminka.Append ("(" + strPodminka + ")");
			}

			return VratitSeznam (strbPodminka.ToString (), strRazeni, oTran);
		}

		/// <summary>
		/// Funkce pro vytvoření instance třídy z výsledku SQL dotazu.
		/// </summary>
		/// <param name="oReader">OracleDataReader, ze kterého se čtou data.</param>
		/// <param name="oColumnsMap">Hashtable s vazbou mezi názvem sloupce a jeho pořadím.</param>
		/// <returns>Načtený objekt typu Essk.</returns>
		internal static DbData NactiDataObjektu (OracleDataReader oReader, Hashtable oColumnsMap)
		{
			Essk oObj = new Essk ();
			oObj.NactiDataObjektuInternal (oReader, oColumnsMap);
			return oObj;
		}

		/// <summary>
		/// Abstraktní metoda nastavující parametry klauzulí FROM, WHERE a ORDER BY pro
		/// rozeznární třídy. Metoda je volána z metody, která načítá konkrétní data 
		/// ze zdroje, kterým je v tomto případě databáze.
		/// </summary>
		/// <param name="strView">Název VIEW pro klauzuli FROM.</param>
		/// <param name="strPodminka">Podmínka pro klauzuli WHERE.</param>
		/// <param name="strRazeni">Řazení pro klauzuli ORDER BY.</param>
		protected override void GetReaderParam (out string strView, out string strPodminka, out string strRazeni)
		{
			strView = OBJ_TYPE;
			strPodminka = "LOCALID=" + m_nObjektId;
			strRazeni = null;
		}


		/// <summary>
		/// Vrací seznam podílů subjektu ve skupinách typu ESSK.
		/// </summary>
		/// <param name="oSubjekt"></param>
		/// <param name="oTran"></param>
		/// <returns>Seznam podílů subjektu ve skupinách.</returns>
		public static ArrayList VratitPodilyVeSkupinach (ZakladniSubjekt oSubjekt,OracleTransaction oTran)
		{

			return MnozinovySubjekt.VratitPodilySubjektu (oSubjekt, TypMnoziny.VratitTypMnoziny("ESSK"),oTran);
		}
		

		/// <summary>
		/// Metoda vyhledá ESSK (nejhlavnější skupinu) pro dodaný subjekt a vrací ji. 
		/// </summary>
		/// <param name="oSubjekt"></param>
		/// <param name="oTran"></param>
		/// <returns>Pokud nalezne nejhlavnější skupinu vrací objekt ESSK, pokud ne, vrací NULL</returns>
		public static Essk VratitHlavniSkupinu (ZakladniSubjekt oSubjekt,OracleTransaction oTran)
		{
			Essk oEssk = null;

			StringBuilder strbPodminka = new StringBuilder ();						
			strbPodminka.Append ("LOCALID=" + oSubjekt.SubjektId.ToString());
			strbPodminka.Append (" AND ");
			strbPodminka.Append ("TYPMNOZINYID=" + TypMnoziny.VratitTypMnoziny("ESSK").TypMnozinyId.ToString()); 


			ArrayList list = VratitPodilyVeSkupinach (oSubjekt, oTran);
			
			// The first share with PriznakVazby > 0 decides, in the order VratitPodilySubjektu
			// returns them. The result is null when there is none.
			if ( (list != null) && (list.Count > 0) )
			{
				foreach(MnozinovySubjektPrvek prvek in list) 
				{
					if (prvek.PriznakVazby > 0 ) 
					{
						oEssk = new Essk(prvek.MnozinaId,oTran);
						break;
					}

				}
			
			}

			return oEssk;
		}


		/// <summary>
		/// Ověřuje, zda je vložené pole podílů validní - tj. zda je součet podílů 100 nebo 0.
		/// </summary>
		/// <param name="podily"></param>
		/// <returns></returns>
		public static bool OverPodilyVeSkupine(Array podily)
		{
			// Only the first dimension is counted. An empty array counts as valid.
			int count = podily.GetLength(0);
			if (count == 0) return true;
			bool ok = false;
			double soucet = 0;

			for (int i = 0; i < count; i++)
				soucet += double.Parse ( podily.GetValue(i).ToString() );

			// The 0.001 tolerance absorbs rounding. Example: 33.3333 taken three times sums to
			// 99.9999, which is accepted. An exact 0 is also accepted.
			if ( (Math.Abs(soucet - 100) <= 0.001) || (soucet == 0) ) ok = true;
			
			return ok;

		}

		public ICollection VratitSeznamVazbaSubjektSubjekt (OracleTransaction oTran)
		{
			return VazbaSubjektSubjekt.VratitSeznam(this,oTran);
		}

		
        /// <summary>
		/// Ověří souvislost ESSK daného objektu. Jestliže objekt vede oTran s tím, že daná
		/// vazba bude v rámci současné transakce již neexistovat (oExcludeBinding), ověří
		/// souvislost (bez danné vazby). Jestliže je oTran null, ignoruje oExcludeBinding
		/// a ověřuje standardní souvislost v rámci DB.
		/// </summary>
		public bool OveritSouvislost(VazbaSubjektSubjekt oExcludeBinding, out ArrayList souvisleKomponenty)
		{
			// Adjacency lists of an undirected graph: each binding is added in both directions.
			Hashtable hashSetVazby = new Hashtable();

			//vytvoření struktury dostupných vazeb
			ICollection bindings = VratitSeznamVazbaSubjektSubjekt(null);
			if(bindings != null)
			{
				foreach(VazbaSubjektSubjekt binding in bindings)
				{
					// v případě vyloučení aktuální vazby ji do grafu nepřidávej
					if((oExcludeBinding != null) && (oExcludeBinding.VazbaId == binding.VazbaId)) continue;

					ArrayList vazby;
					if(hashSetVazby.ContainsKey(binding.NadrazenySubjektId))
					{
						vazby = (ArrayList) hashSetVazby[binding.NadrazenySubjektId];
					}
					else
						vazby = new ArrayList();

					// Repeated bindings between the same pair are stored once.
					if(!vazby.Contains(binding.PodrazenySubjektId))
					{
						vazby.Add(binding.PodrazenySubjektId);
						hashSetVazby[binding.NadrazenySubjektId] = vazby;
					}
							
					if(hashSetVazby.ContainsKey(binding.PodrazenySubjektId))
					{
						vazby = (ArrayList) hashSetVazby[binding.PodrazenySubjektId];
					}
					else
						vazby = new ArrayList();

					if(!vazby.Contains(binding.NadrazenySubjektId))
					{
						vazby.Add(binding.NadrazenySubjektId);
						hashSetVazby[binding.PodrazenySubjektId] = vazby;
					}
				}
			}

			souvisleKomponenty = null;
			
			//vytvoření seznamu členů skupiny
			ICollection subjekty = VratitSeznamVazeb(true, null, null, null);
			// With no members, the group counts as connected and souvisleKomponenty stays null.
			if(subjekty == null || subjekty.Count == 0) return true;

			Hashtable toClassify = new Hashtable(subjekty.Count);
			foreach(MnozinovySubjektVazba subjekt in subjekty)
			{
				// 0 marks an unvisited member. Component numbers start at 1.
				toClassify[subjekt.SubjektId] = 0;
			}

			#region BredthFirst
			int komponenta = 0;
			while(toClassify.ContainsValue(0)) //ještě nejsou označkovány všechny vrcholy
			{
				komponenta++;
				ArrayList fronta = new ArrayList();
				//vyrob prvni odkaz front
				foreach(int key in toClassify.Keys)
				{
					// Any unvisited member starts a new component. Hashtable key order is
					// unspecified, so component numbering can vary between runs.
					if((int) toClassify[key] == 0)
					{
						fronta.Add(key);
						break;
					}
				}

				while(fronta.Count > 0)
				{
					// smycka pres odkazy vedouci ze subjektu key
					int aktualniVrchol = (int) fronta[0];
					fronta.RemoveAt(0);

					// Vertices are marked when dequeued, so one vertex may be queued more than
					// once. This only repeats work.
					toClassify[aktualniVrchol] = komponenta;
					if(hashSetVazby.ContainsKey(aktualniVrchol))
					{
						ArrayList vazby = (ArrayList) hashSetVazby[aktualniVrchol];
						foreach(int sousedniVrchol in vazby)
						{
							// Subjects that are not group members are also queued and get marked.
							// Members linked only through non-members therefore count as
							// connected.
							if(!toClassify.ContainsKey(sousedniVrchol) || (int) toClassify[sousedniVrchol] == 0)
								fronta.Add(sousedniVrchol);
						}
					}
				}
			}
			#endregion
				
			// Index i holds component i+1. Only group members are listed, not non-members reached
			// during the search.
			souvisleKomponenty = new ArrayList(komponenta);
			for(int i = 0; i < komponenta; i++)
				souvisleKomponenty.Add(new ArrayList());

			foreach(MnozinovySubjektVazba subjekt in subjekty)
			{
				((ArrayList) souvisleKomponenty[(int) toClassify[subjekt.SubjektId] - 1]).Add(subjekt.SubjektId);
			}

			// More than one component means the group is not connected.
			if(komponenta > 1)
				return false;
			else
				return true;
		}
	}
}
