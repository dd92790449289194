using System;
using System.Data;
using System.Data.OracleClient;
using System.Collections;
using System.Collections.Generic;
using calvoLia.LimitMachine.LimitMachineBLL;


namespace calvoLia.LimitMachine.LimitMachineBLL
{
	/// <summary>
	/// Číselník GamsFinger načítaný z databáze.
	/// </summary>
	[Serializable]
	public class GamsFinger: DbData
	{
		/// <summary>
		/// View name used both for the single-row query in GetReaderParam and for loading the whole
		/// list in RefreshData.
		/// </summary>
		public static string OBJ_TYPE = "GAMSFINGER";
		public const string H_S_GAMSFINGER_ID = "GAMSFINGERID";
		public const string H_S_NAZEV = "NAZEV";
		public const string H_S_KOD= "CODE";

		private int m_nGamsFingerId;
		private string m_strNazev;
		private string m_strKod;
		/// <summary>
		/// Caches filled by RefreshData; all public lookups and lists read from them, never from
		/// the database.
		/// </summary>
		private static Hashtable hashKod;
		private static Hashtable hashId;
		private static List<GamsFinger> listGamsFinger;

		/// <summary>
		/// Unikátní číselný identifikátor objektu
		/// </summary>
		public int GamsFingerId
		{
			get
			{
				return m_nGamsFingerId;
			}
		}

		/// <summary>
		/// Název
		/// </summary>
		public string Nazev
		{
			get
			{
				return m_strNazev;
			}
			set
			{
				this.m_strNazev = value;
			}
		}

		/// <summary>
		/// Kód
		/// </summary>
		public string Kod
		{
			get
			{
				return m_strKod;
			}
		}


		/// <summary>
		/// Statický konstruktor - načte data z databáze.
		/// </summary>
		static GamsFinger ()
		{
			// Runs once, on first use of the type. If loading throws, the type initializer fails
			// and every later use of GamsFinger fails too. Nothing reloads the caches afterwards.
			RefreshData();
		}

		/// <summary>
		/// Funkce pro vytvoření instance třídy z výsledku SQL dotazu.
		/// </summary>
		/// <param name="oReader"> OracleDataReader, ze kterého se čtou data.</param>
		/// <param name="oColumnsMap">Hashtable, v jehož klíčích jsou jména jednotlivých sloupců z ReaderU.</param>
		/// <returns> DbData, vrací se tato základní třída, je ale nastavena na typ podle toho, kterou třídu jsme volali.</returns>
		internal static DbData NactiDataObjektu (OracleDataReader oReader, Hashtable oColumnsMap)
		{
			GamsFinger oGamsFinger = new GamsFinger ();
			oGamsFinger.NactiDataObjektuInternal (oReader, oColumnsMap);
			return oGamsFinger;
		}

		/// <summary>
		/// Abstraktní metoda nastavující parametry klauzulí FROM, WHERE a ORDER BY pro
		/// rozeznární třídy. Metoda je volána z metody, která načítá konkrétní data 
		/// ze zdroje, kterým je v tomto případě databáze.
		/// </summary>
		/// <param name="strView">Název VIEW pro klauzuli FROM.</param>
		/// <param name="strPodminka">Podmínka pro klauzuli WHERE.</param>
		/// <param name="strRazeni">Řazení pro klauzuli ORDER BY.</param>
		/// 
		protected override void GetReaderParam (out string strView, out string strPodminka, out string strRazeni)
		{
			strView = OBJ_TYPE;
			strPodminka = "GAMSFINGERID=" + m_nGamsFingerId;
			strRazeni = null;
		}

		/// <summary>
		/// Pomocná metoda načtení dat již určitého OracleDataReaderu.
		/// </summary>
		/// <param name="oReader">Datový proud již otevřené datareadageru z DB</param>
		/// <param name="oColumnsMap">Hashtable s vazbou mezi názvem sloupce DB a pořadovým číslem - pro rychlejší načtení dat</param>
		protected override void NactiDataObjektuInternal (OracleDataReader oReader, Hashtable oColumnsMap)
		{
			try
			{								
				// Id, name, code and state are read without a NULL check, so a NULL in any of them
				// ends in the wrapped ApplicationException below.
				this.m_nGamsFingerId = oReader.GetInt32 (VratPoradiSloupce (H_S_GAMSFINGER_ID, oColumnsMap));
				this.m_strNazev =  oReader.GetString (VratPoradiSloupce (H_S_NAZEV, oColumnsMap));
				this.m_strKod =  oReader.GetString (VratPoradiSloupce (H_S_KOD, oColumnsMap));
			
				this.m_eStav = (DbData.StavObjektu) oReader.GetInt32 (VratPoradiSloupce (H_S_STAV, oColumnsMap));
			}
			catch(Exception ex)
			{
				string strMsg = ResManager.VratHlaskuVyjimky("EX_MSG_CANNOT_GET_DATA");
				throw new ApplicationException (strMsg, ex);						
			}
			
		}

		/// <summary>
		/// Vrací seznam prvků nezávislých na subjektu.
		/// </summary>
		/// <param name="bPouzeNezrusene">True pro zobrazení pouze nezrušených objektů, jinak false.</param>
		/// <returns>Typové pole objektů.</returns>
		public static ArrayList VratitSeznam(bool bPouzeNezrusene)
		{
			ArrayList res = new ArrayList();

			foreach (GamsFinger finger in listGamsFinger)
			{
				// With bPouzeNezrusene false every cached item is returned, otherwise only those
				// with IsValid. The order is the name order set in RefreshData.
				if (finger.IsValid || !bPouzeNezrusene)
				{
					res.Add( finger );
				}
			}

			return res;
		}
		
		
		/// <summary>
		/// Načtení seznamu objektů podle zadaných kritérií.
		/// </summary>
		/// <param name="strPodminka">Podmínka klauzule 'WHERE'.</param>
		/// <param name="strRazeni">Podmínka klauzule 'ORDER BY'.</param>
		/// <param name="oTran">Použitá transakce pro databázové akce.</param>
		/// <returns>Kolekce objektů typu GamsFinger, nevrací se null, kolekce je uspořádaná.</returns>
		private static ArrayList VratitSeznam (string strPodminka, string strRazeni, OracleTransaction oTran)
		{
			return VratitSeznam (OBJ_TYPE, strPodminka, strRazeni, new NactiDataObjektuDelegate (NactiDataObjektu), oTran);
		}

		public static GamsFinger VratitGamsFinger(int nGamsFingerId)
		{
			// An unknown id gives null, not an exception.
			return hashId[nGamsFingerId] as GamsFinger;
		}

		public static GamsFinger VratitGamsFinger(string strKod)
		{
			// An unknown code gives null; a null code makes the Hashtable indexer throw
			// ArgumentNullException.
			return hashKod[strKod] as GamsFinger;
		}

        private static void RefreshData()
        {
            // A null condition loads all rows, inactive ones too, sorted by name so that
            // listGamsFinger keeps that order.
            ICollection collection = VratitSeznam(null, "Nazev ASC", null);

            hashKod = new Hashtable(collection.Count);
            hashId = new Hashtable(collection.Count);
            listGamsFinger = new List<GamsFinger>();

            foreach (GamsFinger finger in collection)
            {
                // If two rows share a code or an id, the later one wins in the hash while the list
                // keeps both.
                hashKod[finger.m_strKod] = finger;
                hashId[finger.m_nGamsFingerId] = finger;

                listGamsFinger.Add(finger);
            }
        }
	}
}
