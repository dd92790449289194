using System;
using System.Reflection;
using System.Resources;
using System.Threading;
namespace calvoLia.LimitMachine.LimitMachineBLL{
	
	/// <summary>Zajišťuje pročítání hlášek a dalších textového obsahu z resources objektu
	/// global resource file používá názvy:
	/// ExceptionMessages.resx
	/// ConfirmMessages.resx
	/// ErrorMessages.resx
	/// 
	/// Vaše projektová resource file může být pojmenována singular_ slovo v plurálu .resx
	/// a obsahovat položky se stejnými názvy soubor stejnými názvy jako položky v ostatních
	/// resx souborech
	/// </summary>
	public class ResManager
	{
		
		/// <summary> Vrací hlášku z Resources souboru z ErrorMessages.resx
		/// get from standard Messages file
		/// </summary>
		public static System.String VratHlaskuChyby(System.String jmeno)
		{
			Assembly asm = Assembly.GetCallingAssembly();
			
			return VratHlaskuChyby(jmeno, asm);
		}
		
		/// <summary> Vrací hlášku z Resources souboru z ErrorMessages.resx
		/// get from standard Messages file
		/// </summary>
		public static System.String VratHlaskuChyby(System.String jmeno, Assembly asm)
		{
			return VratRetezec("ErrorMessages", jmeno, asm);
		}
		
		/// <summary> Vrací hlášku z Resources souboru z ExceptionMessages.resx
		/// get from standard Messages file
		/// </summary>
		public static System.String VratHlaskuVyjimky(System.String jmeno, Assembly asm)
		{
			return VratRetezec("ExceptionMessages", jmeno, asm);
		}
		
		/// <summary> Vrací hlášku z Resources souboru z ExceptionMessages.resx
		/// get from standard Messages file
		/// </summary>
		public static System.String VratHlaskuVyjimky(System.String jmeno)
		{
			Assembly asm = Assembly.GetCallingAssembly();
			return VratHlaskuVyjimky(jmeno, asm);
		}
		
		/// <summary> Vrací hlášku z Resources souboru z ConfirmMessages.resx
		/// get from standard Messages file
		/// </summary>
		public static System.String VratHlaskuPotvrzeni(System.String jmeno)
		{
			Assembly asm = Assembly.GetCallingAssembly();
			return VratHlaskuPotvrzeni(jmeno, asm);
		}
		
		/// <summary> Vrací hlášku z Resources souboru z ConfirmMessages.resx
		/// get from standard Messages file
		/// </summary>
		public static System.String VratHlaskuPotvrzeni(System.String jmeno, Assembly asm)
		{
			return VratRetezec("ConfirmMessages", jmeno, asm);
		}
		
		/// <summary> Vrací hlášku z Resources souboru z zadaného basename dle CurrentCulture
		/// </summary>
		public static System.String VratRetezec(System.String baseName, System.String name, Assembly asm)
		{
			System.String outString;
			
			// The lookup goes to the given assembly first, then this assembly, and finally returns
			// the key itself. A non-blank missing key therefore comes back unchanged rather than
			// null.
			outString = VratRetezecInt(baseName, name, asm);
			if (outString != null)
				return outString;
			
			asm = Assembly.GetExecutingAssembly();
			outString = VratRetezecInt(baseName, name, asm);
			if (outString != null)
				return outString;
			
			return name;
		}
		
		/// <summary> Vrací hlášku z Resources souboru z zadaného basename dle CurrentCulture
		/// </summary>
		private static System.String VratRetezecInt(System.String baseName, System.String name, Assembly asm)
		{
			// A blank name returns an empty string. Because that is not null, the fallback in
			// VratRetezec stops at the first step.
			if (name == null || name.Trim().Length == 0)
				return System.String.Empty;
			
			AssemblyName assemblyName = asm.GetName();
			// For example, assembly "Foo" and base name "ExceptionMessages" give
			// "Foo.resources.ExceptionMessages".
			System.String resourceName = System.String.Format("{0}.resources.{1}", assemblyName.Name, baseName);
			ResourceManager resourceMgr = new ResourceManager(resourceName, asm);
			
			System.String outString;
			try
			{
				// Texts follow CurrentCulture, not CurrentUICulture.
				System.Globalization.CultureInfo ci = Thread.CurrentThread.CurrentCulture;
				outString = resourceMgr.GetString(name, ci);
			}
			catch (MissingManifestResourceException)
			{
				// A missing resource file gives null so the next assembly is tried. A missing key
				// already yields null from GetString.
				outString = null;
			}
			
			return outString;
		}
		public ResManager()
		{
		}
	}
}
