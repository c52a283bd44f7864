/*
 * Holds one record made of a file name, an import date, a user, a processed flag, error text and a
 * list of detail records, all as settable properties. The nested FielNames class supplies the
 * matching name strings.
 */
using System;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper
{
    public class CLS_BitacoraPaper_Info
    {

        #region Constructor(es)
        /// <summary>
        /// Constructor of the class
        /// </summary>
        public CLS_BitacoraPaper_Info() { }

        #endregion

        #region FielNames

        public class FielNames
        {
            #region EntityName

            /// <summary>
            /// Id maps to "NUM_DOC", not "Id", while the other five constants equal their property
            /// names.
            /// </summary>
            public const string Id = "NUM_DOC";
            public const string FileName = "FileName";
            public const string FechaImportacion = "FechaImportacion";
            public const string UsuarioPaper = "UsuarioPaper";
            public const string Procesado = "Procesado";
            public const string ErrorImportacion = "ErrorImportacion";

            #endregion

        }

        #endregion

        #region Instancia de campo

        #region Propiedades
        public int Id { get; set; }
        public string FileName { get; set; }
        public DateTime FechaImportacion { get; set; }
        public string UsuarioPaper { get; set; }
        public bool Procesado { get; set; }
        public string ErrorImportacion { get; set; }
        /// <summary>
        /// Detalles has no FielNames constant, and the empty constructor leaves it null until
        /// assigned, so callers must set it before adding items.
        /// </summary>
        public List<CLS_BitacoraPaperDet_Info> Detalles { get; set; }

        #endregion

        #endregion
    }
}
