// Stand-in for the Kactus KNmLiqssWCF application server's service: one instance per session, answers
// computed from what each call is sent and from the session's earlier calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using KNmLiqssBD.ServiceReference;

namespace KNmLiqssWCF
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class KNmLiqssWCF : IKNmLiqssWCF
    {
        /// Proveedores MIDAS, comunes a todas las sesiones
        private static readonly Dictionary<string, object> g_proveedores = new Dictionary<string, object>();

        private object g_empresa;
        private int g_avance;

        private static void Registrar(string metodo, params object[] valores)
        {
            Console.WriteLine(metodo + "(" + string.Join(", ", valores.Select(Texto)) + ")");
        }//fin Registrar

        private static string Texto(object valor)
        {
            object[] lista = valor as object[];
            return lista == null ? Convert.ToString(valor) : "{" + string.Join(", ", lista.Select(Texto)) + "}";
        }//fin Texto

        private static bool Vacio(object[] pDataIN)
        {
            return pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(Convert.ToString(pDataIN[0]));
        }//fin Vacio

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Registrar("AS_ApplyUpdates", ProviderName, Delta, MaxErrors);
            lock (g_proveedores)
            {
                g_proveedores[ProviderName] = Delta;
            }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Registrar("AS_GetRecords", ProviderName, Count, Options, CommandText, Params);
            object datos;
            lock (g_proveedores)
            {
                if (!g_proveedores.TryGetValue(ProviderName, out datos))
                {
                    throw new FaultException("Proveedor desconocido: " + ProviderName);
                }
            }
            RecsOut = Count;
            return datos;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Registrar("AS_DataRequest", ProviderName, Data);
            return Data.Length + ":" + string.Join("|", Data);
        }

        public object AS_GetProviderNames()
        {
            Registrar("AS_GetProviderNames");
            lock (g_proveedores)
            {
                return string.Join(",", g_proveedores.Keys);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Registrar("AS_GetParams", ProviderName, OwnerData);
            return ProviderName + ":" + Texto(OwnerData);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Registrar("AS_RowRequest", ProviderName, Row, RequestType);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Registrar("AS_Execute", ProviderName, CommandText, Params);
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Registrar("ProgramLogin", pDataIN);
            pDataOUT = null;
            if (Vacio(pDataIN))
            {
                pStError = "Usuario no informado";
                return 1;
            }
            pDataOUT = new object[] { Convert.ToString(pDataIN[0]), DateTime.Now };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Registrar("Generic", pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Registrar("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Registrar("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Registrar("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma.Select(programa => (object)("/" + pStTipUsua + "/" + pStCodUsua + "/" + programa)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Registrar("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Registrar("AsignaEmpresa", pDataIN);
            this.g_empresa = pDataIN[0];
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Registrar("EjecutarSQL", pDataIN);
            return this.Responder(pDataIN, out pDataOUT, out pStError);
        }

        public int Procesar(object[] PDataIn, out object[] PDataOut, out string PStError)
        {
            Registrar("Procesar", PDataIn);
            int iRetorno = this.Responder(PDataIn, out PDataOut, out PStError);
            if (iRetorno == 0)
            {
                this.g_avance = 100;
            }
            return iRetorno;
        }

        /// Devuelve la entrada con la empresa de la sesión, o error si la entrada está vacía
        private int Responder(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = null;
            if (Vacio(pDataIN))
            {
                pStError = "Entrada vacía";
                return 1;
            }
            pDataOUT = new object[] { this.g_empresa, Texto(pDataIN) };
            pStError = "";
            return 0;
        }//fin Responder

        public int Progreso(object[] PDataIn, out object[] PDataOut, out string PStError)
        {
            Registrar("Progreso", PDataIn);
            PDataOut = new object[] { this.g_avance };
            PStError = "";
            return 0;
        }
    }//fin class KNmLiqssWCF
}//fin namespace KNmLiqssWCF
