using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Data;
using System.Xml.Serialization;
using LORVAVEX.MINETRA.eFacturasCore.XMLValidators;
using LORVAVEX.Minetra.VARIOS;
using LORVAVEX.MINETRA.Procnasa.VERSIONADOR.EmbededEngine;
using System.Runtime.InteropServices;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using System.Net;
using System.Threading.Tasks;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    public class XMLSATHandler
    {
        /// <summary>
        /// INTERNET_COOKIE_HTTPONLY asks WinINet to include HttpOnly cookies as well. The session
        /// cookie set by the portal is usually HttpOnly, so without this flag it would be left out.
        /// </summary>
        private const Int32 INTERNET_COOKIE_HTTPONLY = 0x00002000;

        /// <summary>
        /// Obtiene las cookies del sitio web
        /// </summary>
        /// <param name="url">Pagina a la que se solicitan las cookies</param>
        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public extern static bool InternetGetCookieEx(string url, string cookieName, StringBuilder cookieData, ref int size, Int32 dwFlags, IntPtr lpReserved);

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool InternetSetCookie(string lpszUrlName, string lpszCookieName, string lpszCookieData);

        /// <summary>
        /// Descarga masiva de XML de SAT
        /// </summary>
        public Boolean DescargaMasiva()
        {
            // Always returns true and downloads nothing.
            return true;
        }


        /// <summary>
        /// Descarga una lista de XML's utilizando un cookie de conexion
        /// </summary>
        /// <param name="cookie">Cookie de autenticación, los valores deben incluir el nombre del sitio(dominio)</param>
        /// <param name="urls">Listado de enlaces de disponibilidad de XML</param>
        /// <param name="names">Nombre de archivo destino</param>
        public bool masiveDownload(string cookie, List<string> urls, List<string> names, string path)
        {
            try
            {
                // The lists are paired by index: names[i] is the file name for urls[i].
                if (urls.Count != names.Count)
                {
                    throw new Exception("La cantidad de enlaces no noincide con la cantidad de elementos procesados");
                }

                //crear la carpeta contenedora si no existe
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                for (int i = 0; i < urls.Count; i++)
                {
                    WebClient myWebClient = new WebClient();
                    //añadimos las cookies al header
                    myWebClient.Headers.Add(HttpRequestHeader.Cookie, cookie);
                    myWebClient.DownloadFile(urls[i], Path.Combine(path, names[i]));

                    // The pause between sequential requests spaces out the load on the portal.
                    // With 200 ms per file, 100 files add 20 seconds.
                    System.Threading.Thread.Sleep(200); 
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("XMLSATHandler.masiveDownload: {0}", ex.Message));
            }

            return true;
        }

        /// <summary>
        /// Descarga de forma individual de un XML
        /// </summary>
        /// <param name="path">Ruta de archivo destino, si no existe, se crea</param>
        /// <param name="url">Enlace de descarga, normalmente es distinto por cada CFDi</param>
        /// <param name="cookie">Cookie de autenticación, los valores deben incluir el nombre del sitio(dominio)</param>
        public bool downloadXML(string uuid, string path, string url, string cookie)
        {            
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                WebClient myWebClient = new WebClient();
                //añadimos las cookies al header
                myWebClient.Headers.Add(HttpRequestHeader.Cookie, cookie);
                // The file is named after the uuid, and an existing file with that name is
                // overwritten.
                myWebClient.DownloadFile(url, Path.Combine(path, uuid + ".xml"));

            }
            catch (WebException ex)
            {
                // Every WebException, not only timeouts, is rethrown as TimeoutException.
                throw new TimeoutException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("XMLSATHandler.downloadXML: {0}", ex.Message));
            }

            return true;
        }

        /// <summary>
        /// Descarga de forma masiva en paralelo de XML desde la web del SAT
        /// </summary>
        /// <param name="dt">Tabla con ruta de archivos XML a descargar</param>
        /// <param name="path">Ruta destino de descarga, si no existe, se crea</param>
        /// <param name="cookie">Cookie de autenticación, los valores deben incluir el nombre del sitio(dominio)</param>
        public Boolean ParallelDownload(DataTable dt, string path, string cookie)
        {
            string Message;
            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    throw new Exception("Ruta de descarga no especificada");
                }

                //crear la carpeta contenedora si no existe
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // Each row needs non-empty "XML" (the link) and "UUID" (the file name) columns.
                // Rows with an empty link are skipped.
                var parallelResult = Parallel.For(0, dt.Rows.Count, (index, loopState) =>
                {
                    if (!string.IsNullOrEmpty(dt.Rows[index]["XML"].ToString()))
                    {
                        WebClient myWebClient = new WebClient();
                        //añadimos las cookies al header
                        myWebClient.Headers.Add(HttpRequestHeader.Cookie, cookie);
                        try
                        {
                            // Rows that share a UUID write to the same file from parallel threads.
                            myWebClient.DownloadFile(dt.Rows[index]["XML"].ToString(), Path.Combine(path, dt.Rows[index]["UUID"].ToString() + ".xml"));
                        }
                        catch (WebException webex)
                        {
                            Console.WriteLine("WebException: " + webex.Message);
                            // Stop prevents new iterations from starting, and the throw surfaces
                            // as an AggregateException. That exception reaches the generic catch
                            // below, not the WebException catch.
                            loopState.Stop();
                            throw new Exception("La descarga se detuvo por problemas con el Internet");
                        }
                    }
                });

            }
            catch (TimeoutException)
            {
            }
            catch (WebException)
            {
            }
            catch (Exception ex)
            {
                Message = string.Format("XMLSATHandler.ParallelDownload: {0}", ex.Message);
                throw new Exception(Message);
            }
            return true;
        }

        public static string getCookie(string url)
        {
            // The buffer size is in characters and is passed by ref. If the cookie string is
            // larger, the call fails and null is returned rather than a truncated value.
            int datasize = 131072;
            StringBuilder cookieData = new StringBuilder(datasize);
            if (InternetGetCookieEx(url, null, cookieData, ref datasize, INTERNET_COOKIE_HTTPONLY, IntPtr.Zero) && cookieData.Length > 0)
            {
                return cookieData.ToString();
            }
            return null;
        }
    }
}
