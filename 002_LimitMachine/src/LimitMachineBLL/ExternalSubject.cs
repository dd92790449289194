namespace calvoLia.LimitMachine.LimitMachineBLL
{
	/// <summary>
	/// Subjekt z externího zdroje.
	/// </summary>
	public class ExternalSubject
	{
		/// <summary>
		/// Externí katalogy/zdroje ExternalSubject.
		/// </summary>
		public enum ExternalSubjectDirectory
		{
			/// <summary>
			/// InfoKlient
			/// </summary>
			Infoklient = 1,

			/// <summary>
			/// MIDAS
			/// </summary>
			Midas = 2
		}

		/// <summary>
		/// Typ masky externího subjektu.
		/// </summary>
		public enum TypMaskyInfoKlienta
		{
			/// <summary>
			/// Podle názvu subjektu – tj. l_naz_klt_1.
			/// </summary>
			Name = 0,

			/// <summary>
			/// Podle názvu firmy – tj. firma_1.
			/// </summary>
			FirmName = 1,

			/// <summary>
			/// Podle křestního jména.
			/// </summary>
			Forename = 2,
			
			/// <summary>
			/// Podle příjmení.
			/// </summary>
			Surname = 3,

			/// <summary>
			/// Podle první části jména.
			/// </summary>
			Name1 = 4,
			
			/// <summary>
			/// Podle druhé části jména.
			/// </summary>
			Name2 = 5,

			/// <summary>
			/// Podle příjmení + jména.
			/// </summary>
			Surname_Forename = 6,

			/// <summary>
			/// Podle RC.
			/// </summary>
			Rc = 7,

			/// <summary>
			/// Podle IČ.
			/// </summary>
			Ico = 8,
			
			/// <summary>
			/// Podle IČ/RČ.
			/// </summary>
			IcoRc = 9,
			
			/// <summary>
			/// Podle SWIFT kódu.
			/// </summary>
			Swift = 10,
			
			/// <summary>
			/// Podle Reuters kódu.
			/// </summary>
			Reuter = 11,
			
			/// <summary>
			/// Podle čísla klienta.
			/// </summary>
			ClientNumber = 12,
			
			/// <summary>
			/// Podle čísla účtu.
			/// </summary>
			AccountNumber = 13,

			/// <summary>
			/// Podle čísla pasu.
			/// </summary>
			PassportNumber = 14,

			/// <summary>
			/// Podle čísla dokladu totožnosti.
			/// </summary>
			IdentCardNumber = 15
		}

		/// <summary>
		/// Databázový katalog.
		/// </summary>
		private ExternalSubjectDirectory externalDirectory;

		/// <summary>
		/// Kód externího <c>ZakladniSubjekt</c>u.
		/// </summary>
		private string externalCode;

		/// <summary>
		/// Interní subjekt.
		/// </summary>
		private ZakladniSubjekt subject;

		/// <summary>
		/// Databázové katalog.
		/// </summary>
		public ExternalSubjectDirectory ExternalDirectory
		{
			// The enum members start at 1, so an unassigned field reads as 0, which matches
			// neither Infoklient nor Midas; a switch over the members falls through to its default
			// branch.
			get { return externalDirectory; }
		}
	
		/// <summary>
		/// Kód externího <c>ZakladniSubjekt</c>u.
		/// </summary>
		public string ExternalCode 
		{
			// Returns null when nothing has assigned the field, because the constructor sets no
			// value; callers should check before using the code as a lookup key.
			get { return externalCode; }
		}
	
		/// <summary>
		/// Interní subjekt.
		/// </summary>
		public ZakladniSubjekt Subject 
		{
			// Also null until assigned, so the internal subject cannot be assumed present.
			get { return subject; }
		}

		/// <summary>
		/// Konstruktor.
		/// </summary>
		public ExternalSubject()
		{
		}
	}
}
