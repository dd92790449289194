using System.Data.OracleClient;

namespace calvoLia.LimitMachine.LimitMachineBLL
{
    //! Rozhrani pro ukladani a ruseni objektu
    public interface IPersistence
    {
        /// <summary>
        /// Takes the Oracle transaction from the caller rather than opening its own.
        /// </summary>
        void Ulozit(OracleTransaction oTrans);

        void Zrusit(OracleTransaction oTrans);
    }
}
