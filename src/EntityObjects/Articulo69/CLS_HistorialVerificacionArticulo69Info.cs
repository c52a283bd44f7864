/*
 * Holds one row of an Articulo 69 verification history: when a check ran, how many items were
 * checked and found, RFC counts, voucher counts and amounts for the Proveedores and Clientes
 * groups, overall totals, and text for the article, a message and an action. Every property is a
 * plain get/set over a backing field with no validation. The FielNames constants give each
 * property's name as a string.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69
{
    using System;

    public class CLS_HistorialVerificacionArticulo69Info
    {
        private int mId;

        /// <summary>
        /// Each constant equals the name of one property below, so queries and mappings can refer
        /// to columns without literal strings. Renaming a property without updating its constant
        /// breaks that match. Callers reference this class as FielNames.
        /// </summary>
        public class FielNames
        {
            public const string Id = "Id";
            public const string FechaVerificacion = "FechaVerificacion";
            /// <summary>
            /// Matches the TotalVericacion property spelling exactly, so changing the spelling in
            /// only one of the two places would break the name match.
            /// </summary>
            public const string TotalVericacion = "TotalVericacion";
            public const string CantidadEncontrados = "CantidadEncontrados";
            public const string CantidadRFCProveedores = "CantidadRFCProveedores";
            public const string TotalComprobantesProveedores = "TotalComprobantesProveedores";
            public const string MontoTotalProveedores = "MontoTotalProveedores";
            public const string CantidadRFCClientes = "CantidadRFCClientes";
            public const string TotalComprobantesClientes = "TotalComprobantesClientes";
            public const string MontoTotalClientes = "MontoTotalClientes";
            public const string TotalComprobantes = "TotalComprobantes";
            public const string MontoTotalFacturas = "MontoTotalFacturas";
            public const string Articulo = "Articulo";
            public const string Message = "Message";
            public const string Accion = "Accion";
        }

        public int Id
        {
            get { return mId; }
            set { mId = value; }
        }

        /// <summary>
        /// Defaults to DateTime.MinValue until it is assigned, because DateTime is a value type.
        /// </summary>
        private DateTime mFechaVerificacion;

        public DateTime FechaVerificacion
        {
            get { return mFechaVerificacion; }
            set { mFechaVerificacion = value; }
        }

        /// <summary>
        /// Integer counts default to 0 and accept any value, including negatives.
        /// </summary>
        private int mTotalVericacion;

        public int TotalVericacion
        {
            get { return mTotalVericacion; }
            set { mTotalVericacion = value; }
        }

        private int mCantidadEncontrados;

        public int CantidadEncontrados
        {
            get { return mCantidadEncontrados; }
            set { mCantidadEncontrados = value; }
        }

        private int mCantidadRFCProveedores;

        public int CantidadRFCProveedores
        {
            get { return mCantidadRFCProveedores; }
            set { mCantidadRFCProveedores = value; }
        }

        private int mTotalComprobantesProveedores;

        public int TotalComprobantesProveedores
        {
            get { return mTotalComprobantesProveedores; }
            set { mTotalComprobantesProveedores = value; }
        }

        /// <summary>
        /// Monetary totals are stored as double, so sums carry binary floating-point rounding; for
        /// example, 0.1 + 0.2 gives 0.30000000000000004.
        /// </summary>
        private double mMontoTotalProveedores;

        public double MontoTotalProveedores
        {
            get { return mMontoTotalProveedores; }
            set { mMontoTotalProveedores = value; }
        }

        private int mCantidadRFCClientes;

        public int CantidadRFCClientes
        {
            get { return mCantidadRFCClientes; }
            set { mCantidadRFCClientes = value; }
        }

        private int mTotalComprobantesClientes;

        public int TotalComprobantesClientes
        {
            get { return mTotalComprobantesClientes; }
            set { mTotalComprobantesClientes = value; }
        }

        private double mMontoTotalClientes;

        public double MontoTotalClientes
        {
            get { return mMontoTotalClientes; }
            set { mMontoTotalClientes = value; }
        }

        /// <summary>
        /// Not computed from the Proveedores and Clientes counts. Whoever fills the object sets it,
        /// so it is not guaranteed to equal their sum.
        /// </summary>
        private int mTotalComprobantes;

        public int TotalComprobantes
        {
            get { return mTotalComprobantes; }
            set { mTotalComprobantes = value; }
        }

        private double mMontoTotalFacturas;

        public double MontoTotalFacturas
        {
            get { return mMontoTotalFacturas; }
            set { mMontoTotalFacturas = value; }
        }

        /// <summary>
        /// String properties start as null, not empty, until a caller assigns them.
        /// </summary>
        private string mArticulo;

        public string Articulo
        {
            get { return mArticulo; }
            set { mArticulo = value; }
        }

        private string mMessage;

        public string Message
        {
            get { return mMessage; }
            set { mMessage = value; }
        }

        private string mAccion;

        public string Accion
        {
            get { return mAccion; }
            set { mAccion = value; }
        }

    }
}
