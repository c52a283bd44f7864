/*
 * Carries the settings and progress of one SAT process run. That covers the user and date range,
 * which document kinds and catalogs to save or import, start and end times, and finished flags for
 * the search, download and import stages. It also holds per-stage counts, a cookie string,
 * comments and retry counters. Every property is a plain get/set over a backing field with no
 * checks, so nothing here keeps the flags, counts or dates consistent with each other; the code
 * that drives the process must set them coherently. FieldNames supplies each property's name as a
 * string constant.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess
{
    using System;

    public class CLS_SATProcess_Info
    {
        private int mId;

        /// <summary>
        /// Holds one constant per property, each equal to that property's own name, for use in
        /// column or parameter mappings. The semicolon after the class body is an empty member
        /// declaration and has no effect.
        /// </summary>
        public class FieldNames
        {
            public const string Id = "Id";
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
            public const string KeepFiles = "KeepFiles";
            public const string RetryImport = "RetryImport";
            public const string RetryImportReceived = "RetryImportReceived";
        };

        public int Id
        {
            get { return mId; }
            set { mId = value; }
        }

        private string mProcessUser;

        public string ProcessUser
        {
            get { return mProcessUser; }
            set { mProcessUser = value; }
        }

        /// <summary>
        /// InitialDate and FinalDate default to DateTime.MinValue, and no check keeps InitialDate
        /// at or before FinalDate.
        /// </summary>
        private DateTime mInitialDate;

        public DateTime InitialDate
        {
            get { return mInitialDate; }
            set { mInitialDate = value; }
        }

        private DateTime mFinalDate;

        public DateTime FinalDate
        {
            get { return mFinalDate; }
            set { mFinalDate = value; }
        }

        /// <summary>
        /// SaveInvoice and SaveReceived are independent flags, so both, either or neither may be
        /// true.
        /// </summary>
        private bool mSaveInvoice;

        public bool SaveInvoice
        {
            get { return mSaveInvoice; }
            set { mSaveInvoice = value; }
        }

        private bool mSaveReceived;

        public bool SaveReceived
        {
            get { return mSaveReceived; }
            set { mSaveReceived = value; }
        }

        private string mComplement;

        public string Complement
        {
            get { return mComplement; }
            set { mComplement = value; }
        }

        /// <summary>
        /// StartOn and EndOn are separate from InitialDate and FinalDate and are likewise unchecked
        /// against each other.
        /// </summary>
        private DateTime mStartOn;

        public DateTime StartOn
        {
            get { return mStartOn; }
            set { mStartOn = value; }
        }

        private DateTime mEndOn;

        public DateTime EndOn
        {
            get { return mEndOn; }
            set { mEndOn = value; }
        }

        /// <summary>
        /// The search, download and import flags are independent booleans, and setting one neither
        /// sets nor clears the others. A run can therefore show DownloadFinished true while
        /// SearchFinished is false if a caller writes them that way.
        /// </summary>
        private bool mSearchFinished;

        public bool SearchFinished
        {
            get { return mSearchFinished; }
            set { mSearchFinished = value; }
        }

        private bool mDownloadFinished;

        public bool DownloadFinished
        {
            get { return mDownloadFinished; }
            set { mDownloadFinished = value; }
        }

        private bool mImportFinished;

        public bool ImportFinished
        {
            get { return mImportFinished; }
            set { mImportFinished = value; }
        }

        /// <summary>
        /// The amount counters are plain ints with no link between them; for example, AmountFind
        /// 10, AmountDownload 7 and AmountImport 12 is accepted as is.
        /// </summary>
        private int mAmountFind;

        public int AmountFind
        {
            get { return mAmountFind; }
            set { mAmountFind = value; }
        }

        private int mAmountDownload;

        public int AmountDownload
        {
            get { return mAmountDownload; }
            set { mAmountDownload = value; }
        }

        private int mAmountImport;

        public int AmountImport
        {
            get { return mAmountImport; }
            set { mAmountImport = value; }
        }

        /// <summary>
        /// Each boolean option defaults to false when the object is constructed.
        /// </summary>
        private bool mOverwrite;

        public bool Overwrite
        {
            get { return mOverwrite; }
            set { mOverwrite = value; }
        }

        private bool mImportClients;

        public bool ImportClients
        {
            get { return mImportClients; }
            set { mImportClients = value; }
        }

        private bool mImportSuppliers;

        public bool ImportSuppliers
        {
            get { return mImportSuppliers; }
            set { mImportSuppliers = value; }
        }

        private bool mImportProducts;

        public bool ImportProducts
        {
            get { return mImportProducts; }
            set { mImportProducts = value; }
        }

        private bool mImportEmployes;

        public bool ImportEmployes
        {
            get { return mImportEmployes; }
            set { mImportEmployes = value; }
        }

        /// <summary>
        /// Property and constant are both spelled ImportSuplierProduct, and the two must stay
        /// identical for name-based mapping.
        /// </summary>
        private bool mImportSuplierProduct;

        public bool ImportSuplierProduct
        {
            get { return mImportSuplierProduct; }
            set { mImportSuplierProduct = value; }
        }

        private bool mImportEmployesProduct;

        public bool ImportEmployesProduct
        {
            get { return mImportEmployesProduct; }
            set { mImportEmployesProduct = value; }
        }

        /// <summary>
        /// Holds whatever cookie text the caller stores, null until assigned, as a plain string in
        /// this object.
        /// </summary>
        private string mCookie;

        public string Cookie
        {
            get { return mCookie; }
            set { mCookie = value; }
        }

        private string mComments;

        public string Comments
        {
            get { return mComments; }
            set { mComments = value; }
        }

        /// <summary>
        /// ImportFinished2 is a separate flag from ImportFinished, and neither is derived from the
        /// other.
        /// </summary>
        private bool mImportFinished2;

        public bool ImportFinished2
        {
            get { return mImportFinished2; }
            set { mImportFinished2 = value; }
        }

        /// <summary>
        /// A plain flag; nothing in this class acts on it.
        /// </summary>
        private bool mKeepFiles;

        public bool KeepFiles
        {
            get { return mKeepFiles; }
            set { mKeepFiles = value; }
        }

        /// <summary>
        /// RetryImport and RetryImportReceived start at 0, and nothing here increments or caps
        /// them.
        /// </summary>
        private int mRetryImport;

        public int RetryImport
        {
            get { return mRetryImport; }
            set { mRetryImport = value; }
        }

        private int mRetryImportReceived;

        public int RetryImportReceived
        {
            get { return mRetryImportReceived; }
            set { mRetryImportReceived = value; }
        }

    }
}
