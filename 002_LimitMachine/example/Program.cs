/*
 * Creates a group named by the first command-line argument, or by a time-stamped default when
 * there is none, and saves it. It then adds two subjects with shares of 60 and 40 and reads the
 * members back, printing each one. Last, it passes the collected shares to the group's check,
 * whose result becomes the process exit code.
 */
using System;
using System.Collections;
using calvoLia.LimitMachine.LimitMachineBLL;

namespace LimitMachine.Example
{
    /// <summary>
    /// Příklad použití knihovny: založí skupinu ESSK, přidá do ní dva subjekty s podíly,
    /// vypíše členy z databáze a ověří součet podílů.
    /// </summary>
    internal class Program
    {
        private static int Main(string[] args)
        {
            Essk skupina = new Essk(args.Length > 0 ? args[0] : "Příklad " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            skupina.CoreData = CoreData.CreateCoreData(1);
            skupina.CountryOfRiskId = Country.VratitCountry("CZ").CountryId;
            // The group is saved before any member is added and before its code and SubjektId are
            // printed.
            skupina.Ulozit(null);
            Console.WriteLine("Založena skupina {0} \"{1}\" (LOCALID {2}).", skupina.Kod, skupina.Nazev, skupina.SubjektId);

            skupina.PridatPrvek(new ZakladniSubjekt(1001, null), 60, 1, (int)DuvodVazbyMS.Type.OWNERSHIP, null);
            skupina.PridatPrvek(new ZakladniSubjekt(1002, null), 40, 0, (int)DuvodVazbyMS.Type.ECONOMICAL, null);

            Console.WriteLine("Členové:");
            // Takes each member's SilaVazby in the order the list returns them, for the share
            // check.
            ArrayList podily = new ArrayList();
            foreach (MnozinovySubjektPrvek prvek in skupina.VratitSeznamPrvku(true, null, null, null))
            {
                Console.WriteLine("  {0,-22} podíl {1,3} %  důvod {2}", prvek.Subjekt.Nazev, prvek.SilaVazby,
                    DuvodVazbyMS.VratitDuvodVazbyMS(prvek.DuvodVazbyId).Nazev);
                podily.Add(prvek.SilaVazby);
            }

            bool bPodilyOk = Essk.OverPodilyVeSkupine(podily.ToArray());
            Console.WriteLine(bPodilyOk ? "Součet podílů je v pořádku." : "Součet podílů není 0 ani 100.");
            // Gives exit code 0 when the check passes and 1 when it fails, so a calling script can
            // test the result.
            return bPodilyOk ? 0 : 1;
        }
    }
}
