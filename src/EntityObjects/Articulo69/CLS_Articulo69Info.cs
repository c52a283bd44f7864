/*
 * Holds one Articulo 69 result for an RFC: name, flag, type, message, person, two dates,
 * investigation status and origin, each a plain get/set property over a private field, with
 * FielNames giving the column name each property is read from or written to.
 */
using System;
using CoreFoundation = LORVAVEX.MINETRA.CoreFoundation;
using SAT = LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69
{
    public class CLS_Articulo69Info
    {
        #region Field Names

        public class FielNames
        {
            /// <summary>
            /// Id is the only property whose column name differs from the property name.
            /// </summary>
            public const string Id = "NUM_DOC";
            public const string RFC = "RFC";
            public const string RazonSocial = "RazonSocial";
            public const string IsArticulo69 = "IsArticulo69";
            public const string Tipo = "Tipo";
            public const string Message = "Message";
            public const string Persona = "Persona";
            public const string FechaInicial = "FechaInicial";
            public const string FechaPublicacion = "FechaPublicacion";
            public const string EstatusInvestigacion = "EstatusInvestigacion";
            public const string Origen = "Origen";
        }

        #endregion

        int m_Id;
        public int Id
        {
            set { m_Id = value; }
            get { return m_Id; }
        }

        string m_RFC;
        public string RFC
        {
            set { m_RFC = value; }
            get { return m_RFC; }
        }

        string m_RazonSocial;
        public string RazonSocial
        {
            set { m_RazonSocial = value; }
            get { return m_RazonSocial; }
        }

        bool m_IsArticulo69;
        public bool IsArticulo69
        {
            set { m_IsArticulo69 = value; }
            get { return m_IsArticulo69; }
        }

        string m_Tipo;
        public string Tipo
        {
            set { m_Tipo = value; }
            get { return m_Tipo; }
        }

        string m_Message;
        public string Message
        {
            set { m_Message = value; }
            get { return m_Message; }
        }

        string m_Persona;
        public string Persona
        {
            set { m_Persona = value; }
            get { return m_Persona; }
        }

        /// <summary>
        /// The dates are not nullable, so an unset date reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        DateTime m_FechaInicial;
        public DateTime FechaInicial
        {
            set { m_FechaInicial = value; }
            get { return m_FechaInicial; }
        }

        DateTime m_FechaPublicacion;
        public DateTime FechaPublicacion
        {
            set { m_FechaPublicacion = value; }
            get { return m_FechaPublicacion; }
        }

        /// <summary>
        /// The backing field is spelled differently from the property and its FielNames entry;
        /// outside code sees only the property name.
        /// </summary>
        string m_EstatusInvestigcion;
        public string EstatusInvestigacion
        {
            set { m_EstatusInvestigcion = value; }
            get { return m_EstatusInvestigcion; }
        }

        string m_Origen;
        public string Origen
        {
            set { m_Origen = value; }
            get { return m_Origen; }
        }


        /// <summary>
        /// Sets nothing, so strings start null, IsArticulo69 false and Id zero.
        /// </summary>
        public CLS_Articulo69Info()
        {
            
        }


        
    }
}
