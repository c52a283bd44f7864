/*
 * Holds the settings and counters of one run as plain settable properties, paired with a nested
 * FieldNames class of name strings. The empty constructor sets nothing, so a new instance starts
 * with false flags, zero counts, null strings and DateTime.MinValue dates until a caller fills it
 * in.
 */
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess
{
    /// <summary>
    /// Resultado de un proceso de descarga de archivos
    /// </summary>
    public class CLS_ResultSATProcess_Info
    {

        #region Constructor(es)

        /// <summary>
        /// Constructor of the class
        /// </summary>
        public CLS_ResultSATProcess_Info() { }

        #endregion

        #region FieldNames

        /// <summary>
        /// Every constant except Id equals its property's name, so a name from here can be matched
        /// to the property it describes. Id maps to "NUM_DOC", as in the other entity classes.
        /// </summary>
        public class FieldNames
        {
            #region EntityName

            public const string Id = "NUM_DOC";
            public const string ProcessUser = "ProcessUser";
            public const string InitialDate = "InitialDate";
            public const string FinalDate = "FinalDate";
            public const string SaveInvoice = "SaveInvoice";
            public const string SaveReceived = "SaveReceived";
            public const string Complement = "Complement";
            public const string StartOn = "StartOn";
            public const string EndOn = "EndOn";
            public const string SearchFinished = "SearchFinished";
            public const string DownloadFinished = "DownloadFinished";
            public const string ImportFinished = "ImportFinished";
            public const string AmountFind = "AmountFind";
            public const string AmountDownload = "AmountDownload";
            public const string AmountImport = "AmountImport";
            public const string Overwrite = "Overwrite";
            public const string ImportClients = "ImportClients";
            public const string ImportSuppliers = "ImportSuppliers";
            public const string ImportProducts = "ImportProducts";
            public const string ImportEmployes = "ImportEmployes";
            public const string ImportSuplierProduct = "ImportSuplierProduct";
            public const string ImportEmployesProduct = "ImportEmployesProduct";
            public const string Cookie = "Cookie";
            public const string Comments = "Comments";
            public const string ImportFinished2 = "ImportFinished2";
            public const string CancIssued = "CancIssued";
            public const string CancReceived = "CancReceived";
            public const string Duracion = "Duracion";
            public const string AproxD = "AproxD";
            public const string AproxH = "AproxH";
            public const string AproxM = "AproxM";
            public const string KeepFiles = "KeepFiles";
            public const string RetryImport = "RetryImport";
            public const string RetryImportReceived = "RetryImportReceived";
            /// <summary>
            /// SessionId is the last name. A property added to the class needs a constant added
            /// here by hand, because nothing links the two.
            /// </summary>
            public const string SessionId = "SessionId";
            #endregion

        }

        #endregion

        #region Instancia de campo

        #region Properties
   
        public int Id { get; set; }

        public string ProcessUser { get; set; }

        public DateTime InitialDate { get; set; }

        public DateTime FinalDate { get; set; }

        public bool SaveInvoice { get; set; }

        public bool SaveReceived { get; set; }

        public string Complement { get; set; }

        /// <summary>
        /// StartOn and EndOn are non-nullable, so a run that has not ended still holds
        /// DateTime.MinValue in EndOn unless a caller sets it. Check for that value before
        /// computing a duration from them.
        /// </summary>
        public DateTime StartOn { get; set; }

        public DateTime EndOn { get; set; }

        public bool SearchFinished { get; set; }

        public bool DownloadFinished { get; set; }

        public bool ImportFinished { get; set; }

        /// <summary>
        /// The three Amount counters are separate ints with no relation enforced between them, and
        /// each starts at 0.
        /// </summary>
        public int AmountFind { get; set; }

        public int AmountDownload { get; set; }

        public int AmountImport { get; set; }

        public bool Overwrite { get; set; }

        public bool ImportClients { get; set; }

        public bool ImportSuppliers { get; set; }

        public bool ImportProducts { get; set; }

        public bool ImportEmployes { get; set; }

        public bool ImportSuplierProduct { get; set; }

        public bool ImportEmployesProduct { get; set; }

        public string Cookie { get; set; }

        public string Comments { get; set; }

        /// <summary>
        /// ImportFinished2 is a separate flag from ImportFinished, and setting one does not change
        /// the other.
        /// </summary>
        public bool ImportFinished2 { get; set; }

        public int CancIssued { get; set; }

        public int CancReceived { get; set; }

        /// <summary>
        /// Duracion, AproxD, AproxH and AproxM are stored as strings. Any arithmetic on them needs
        /// parsing first, and an unset one is null rather than zero.
        /// </summary>
        public string Duracion { get; set; }

        public string AproxD { get; set; }

        public string AproxH { get; set; }

        public string AproxM { get; set; }

        public bool KeepFiles { get; set; }

        public int RetryImport { get; set; }

        public int RetryImportReceived { get; set; }

        public int SessionId { get; set; }


        #endregion

        #endregion
    }
}
