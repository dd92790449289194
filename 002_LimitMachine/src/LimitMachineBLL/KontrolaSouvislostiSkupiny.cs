using System;
using System.Data.OracleClient;
using System.Collections;

namespace calvoLia.LimitMachine.LimitMachineBLL
{
	/// <summary>
	/// Contains method to check whether the subject is connected to its correspondences.
	/// </summary>
	public class KontrolaSouvislostiSkupiny
	{
		/// <summary>
		/// Node state: no key means not created, -1 means created but not reached, n &gt;= 0 means
		/// BFS distance from the start. The state is shared between calls, so one instance must not
		/// run two checks at once.
		/// </summary>
		private Hashtable hodnotyUzlu;
		private ArrayList fronta;

		public KontrolaSouvislostiSkupiny()
		{
			hodnotyUzlu = new Hashtable();
			fronta = new ArrayList();
		}

		/// <summary>
		/// Vyvoří všechny uzly v grafu s výchozí hodnotou -1.
		/// </summary>
		/// <param name="vychoziUzel"></param>
		private void VytvorUzly(int vychoziUzel)
		{
			VytvorUzly(vychoziUzel, null);
		}

		/// <summary>
		/// Vyvoří všechny uzly v grafu s výchozí hodnotou -1. Rekurzivně prochází
		/// podle vazeb zadaných.
		/// </summary>
		/// <param name="vychoziUzel"></param>
		/// <param name="typyVazeb"></param>
		private void VytvorUzly(int vychoziUzel, ICollection typyVazeb)
		{
			// Every node the search can reach must be created here first, because VratHodnotuUzlu
			// throws for a node without an entry.
			VytvorUzel(vychoziUzel);
			ICollection sousedniUzly = VratitSousedniUzly(vychoziUzel, typyVazeb);
			foreach (int novyUzel in sousedniUzly)
			{
				VytvorUzel(novyUzel, out bool jizExistuje);
				// Recursing only into nodes not yet present stops endless recursion on cycles.
				if (!jizExistuje) VytvorUzly(novyUzel);
			}
		}

		/// <summary>
		/// Přidá prvek na konec fronty
		/// </summary>
		/// <param name="uzel"></param>
		private void PridejUzelDoFronty(int uzel)
		{
			fronta.Add(uzel);
		}

		/// <summary>
		/// Nastaví číslo uzlu - měla by být kladná hodnota (logická chyba pokud ne)
		/// </summary>
		/// <param name="uzel"></param>
		/// <param name="hodnota"></param>
		private void NastavHodnotuUzlu(int uzel, int hodnota, out bool jizExistujici)
		{
			jizExistujici = hodnotyUzlu.ContainsKey(uzel);
			hodnotyUzlu[uzel] = hodnota;
		}

		/// <summary>
		/// Vrací hodnotu uzlu - pokud uzel v poli neexistuje, vyhodí chybu.
		/// (Tj. je logická chyba programu pokud chceme testovat uzel který v poli neexistuje).
		/// </summary>
		/// <param name="uzel"></param>
		/// <returns></returns>
		private int VratHodnotuUzlu(int uzel)
		{
			object hodnota = hodnotyUzlu[uzel];
			if (hodnota != null) 
				return (int) hodnota;
			else 
				throw new ApplicationException();
		}

		/// <summary>
		/// Vytvoří uzel s výchozí hodnotou -1
		/// </summary>
		/// <param name="uzel"></param>
		private void VytvorUzel(int uzel)
		{
			VytvorUzel(uzel, out bool _);
		}

		/// <summary>
		/// Vytvoří uzel s výchozí hodnotou -1.
		/// </summary>
		/// <param name="uzel"></param>
		private void VytvorUzel(int uzel, out bool jizExistujici)
		{
			NastavHodnotuUzlu(uzel, -1, out jizExistujici);
		}

		/// <summary>
		/// Vloží uzel s hodnotou 0 do fronty. Takový bod se zadá pouze jednou.
		/// </summary>
		/// <param name="uzel"></param>
		private void NastavPocatecniUzel(int uzel)
		{
			fronta.Add(uzel);
			NastavHodnotuUzlu(uzel, 0, out bool _);
		}

		/// <summary>
		/// Vrací sousední uzly daného uzlu v grafu
		/// </summary>
		/// <param name="uzel"></param>
		/// <returns></returns>
		private ICollection VratitSousedniUzly(int uzel, ICollection typyVazeb)
		{
			// Subject ids must be positive.
			if(uzel <= 0) throw new ArgumentNullException("uzel");

			// An empty type list allows no link at all; null allows every type.
			if((typyVazeb != null) && (typyVazeb.Count == 0))// žádné vazby
				return new ArrayList(0);

			ZakladniSubjekt subjekt = new ZakladniSubjekt(uzel, null);

			ICollection sousedi = subjekt.VratitSeznamVazebSUcastmi(null);
			ICollection predchudci = subjekt.VratitSeznamVazebSVlastniky(null);

			ArrayList res = new ArrayList(sousedi.Count + predchudci.Count);

			foreach (VazbaSubjektSubjekt vazba in sousedi)
			{
				// A subject linked in both directions, or by several links, is listed only once.
				if (!res.Contains(vazba.PodrazenySubjektId))
				{
					if (PodporovanaVazba(vazba, ref typyVazeb))
						res.Add(vazba.PodrazenySubjektId);
				}
			}

			foreach (VazbaSubjektSubjekt vazba in predchudci)
			{
				if (!res.Contains(vazba.NadrazenySubjektId))
				{
					if (PodporovanaVazba(vazba, ref typyVazeb))
						res.Add(vazba.NadrazenySubjektId);
				}
			}

			return res;
		}

		private bool PodporovanaVazba(VazbaSubjektSubjekt vazba, ref ICollection typyVazeb)
		{
			bool ano = true;
			if(typyVazeb != null)
			{
				if(typyVazeb is ArrayList) // optimální případ
				{
					ano = ((ArrayList) typyVazeb).Contains(vazba.TypVazbyId);
				}
				else
				{
					ano = false;
					IEnumerator enumerator = typyVazeb.GetEnumerator();
					if(enumerator != null)
					{
						while(enumerator.MoveNext())
						{
							object typVazby = enumerator.Current;
							// Equals on boxed values also compares the type, so e.g. a boxed long
							// 5 does not match an int 5.
							if(vazba.TypVazbyId.Equals(typVazby))
								ano = true;
						}
					}
					else
						throw new ApplicationException("Nelze získat seznam podporovaných vazeb.");
				}
			}

			return ano;
		}
		/// <summary>
		/// Metoda ověřuje vazbu mezi dvěma osobami. Při ověřování reflektuje i nepřímé vazby.
		/// </summary>
		/// <param name="subjekt1"> ID subjektu</param>
		/// <param name="subjekt2"> ID subjektu</param>
		/// <param name="vnoreni"> Maximální vzdálenost subjektů v grafu vazeb - pro přímou vazbu je 1, pro nepřímou přes jeden subjekt 2 atd.</param>
		/// <returns></returns>
		public bool OverVazbuMeziSubjekty(int subjekt1, int subjekt2, ICollection typyVazeb, int vnoreni)
		{
			bool existujeCesta = false; // pokud nenajdeme vazbu tak ani neexistuje cesta

			// neexistuje cesta, pokud definujeme žádné vazby (nebo jen žádnou).
			if((typyVazeb != null) && (typyVazeb.Count == 0))
				return false;

			// Cleared so the same instance can be reused for another check.
			hodnotyUzlu.Clear();
			fronta.Clear();

			VytvorUzly(subjekt1, typyVazeb); 
			// Creating the target too gives it an entry for the cast below even when it cannot be
			// reached.
			VytvorUzly(subjekt2, typyVazeb);

			// uzly v grafu jsou buď nevytvořeny (hodnota null), vytvorene ale neprozkoumane (hodnota -1) nebo prozkoumane,
			// ktere v sobe nesou hodnotu urciujici vzdalenost k pocatecnimu bodu v grafu (vyssi hodnota - vetsi vzdalenost,
			// 0 je v pocatecnim bode)
			
			// procházení do šířky
			NastavPocatecniUzel(subjekt1);
			// FIFO queue, so nodes come out in order of distance and the first value a node gets
			// is its shortest distance. The whole connected part is explored; vnoreni does not
			// stop the search early.
			while(fronta.Count > 0)  
			{
				int vrchol = Convert.ToInt32(fronta[0]);
				// vyjmutí prvního prvku
				fronta.RemoveAt(0);
			
				ICollection sousedniUzly = VratitSousedniUzly(vrchol, typyVazeb) ;  // vrací seznam ID objektů, v případě chyby nikdy nevrací null

				// hledáme všechny nevytvořené vrcholy v grafu
				foreach(int novyUzel in sousedniUzly)  // procházíme všechny osoby napojene na aktuální pres všeechny možné vazby
				{
					// hodnota uzlu
					int hodnota = VratHodnotuUzlu(novyUzel);
					// Only -1 nodes get a value, so the start (0) and nodes already reached are
					// never overwritten.
					if(hodnota == -1) // pokud uzel neni vytvořen, vytvorime ho
					{
						int novaHodnota = VratHodnotuUzlu(vrchol) + 1; // hodnota dalsiho uzlu bude na o jeden vetsi
						PridejUzelDoFronty(novyUzel);
						NastavHodnotuUzlu(novyUzel, novaHodnota, out bool _);
					}
				}
			}

			// Example: start -> A -> target gives 2, true for vnoreni 2 and false for 1. The same
			// id for both subjects gives 0. -1 means no path.
			int hodnotaUzluCile = (int) hodnotyUzlu[subjekt2];
			if((hodnotaUzluCile <= vnoreni) && (hodnotaUzluCile != -1))  // hodnota koncoveho uzlu udava jeho vzdalenost od pocatecni - pokud je mensi nez je
				existujeCesta = true;                                      // povolene vnoreni, cesta existuje
			
			return existujeCesta;
		}
	}
}
