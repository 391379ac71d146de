/*
 * Exposes a COM-visible gateway that passes each call from a COM client to a WCF channel for the
 * IKNmLiqssWCF contract and turns the results and failures into COM-friendly values. Set_Appserver
 * must run first: it stores the server and service strings and builds the channel held in com, and
 * every other member calls through that field. ProgramLogin keeps its input in g_data_in. When
 * most AS_ data-provider methods get a CommunicationException, InicializaServer rebuilds the
 * channel from the stored strings, logs in again with that input and retries the call once. Other
 * failures are mostly rethrown as COMException, with timeouts carrying the inactivity message, and
 * Dispose closes or aborts the channel depending on its state.
 */
using System;
using System.Runtime.InteropServices;
using KactusDiscovery;
using System.ServiceModel;
using KNmLiqssBD.ServiceReference;

namespace KNmLiqssBD
{
    /// <summary>
    /// COM contract for the gateway; COM clients bind to this fixed GUID, so changing it breaks
    /// clients registered against it.
    /// </summary>
    [Guid("244167D6-2D5A-418A-BAB2-43DE47FD3870")]
    [ComVisible(true)]
    public interface IServiceGateway
    {

        /// <summary>
        /// Must be called before any other member, because it creates the channel the others use.
        /// </summary>
        void Set_Appserver(string pStServidor, string pStServicio);
        /// <summary>
        /// p_data_in must be an object array; the same input is replayed later whenever the gateway
        /// reconnects.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out System.String p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        System.DateTime BuscarFechaServidor();
        void ActualizarSalidas(System.String pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, System.String pStParams, System.String pStTipUsua, System.String pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out System.String pStError);
        int Procesar(object PDataIn, out object PDataOut, out System.String PStError);
        int Progreso(object PDataIn, out object PDataOut, out System.String PStError);

    }//fin interface

    /// <summary>
    /// Registered under this GUID and ProgId so COM clients can create it by name. AutoDual also
    /// exposes the class's own members to late- and early-bound callers.
    /// </summary>
    [Guid("56F82333-F443-4BEA-AF4C-FB47847917A5"),
    ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [ProgId("KNmLiqssBD.KNmLiqss")]
    
    public class KNmLiqss : IServiceGateway, Midas.IAppServer, IDisposable
    {

        /// <summary>
        /// User-facing text that replaces the exception message on timeouts and, in several
        /// methods, on communication failures. It tells the user that the inactivity time was
        /// exceeded and asks them to log in again.
        /// </summary>
        String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Null until Set_Appserver runs; each reconnect replaces it with a new channel.
        /// </summary>
        private IKNmLiqssWCF com = null;
        /// <summary>
        /// Last input passed to ProgramLogin, stored before any cast; InicializaServer replays it
        /// to open a new session.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Receives the output of the replayed login in InicializaServer.
        /// </summary>
        private object g_data_out;

        /// <summary>
        /// Error text from the replayed login; it becomes the COMException message when that login
        /// returns a nonzero code.
        /// </summary>
        private string g_Txterror;
        /// <summary>
        /// Server and service strings kept by Set_Appserver so a reconnect can rebuild the channel
        /// with the same values.
        /// </summary>
        private string g_servidor;
        private string g_servicio;

        /// Actualizar los datos del servidor
        public object AS_ApplyUpdates(String ProviderName, Object Delta, Int32 MaxErrors, out Int32 ErrorCount, ref object OwnerData)
        {
            // Catch order matters: in WCF, FaultException derives from CommunicationException, so
            // it is caught first and a service-side fault does not trigger a reconnect.
            // TimeoutException is not a CommunicationException, so it needs its own handler.
            try
            {
                object objTemp = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is returned as DBNull.Value, which the client receives as a Null
                // variant rather than an Empty one.
                if (objTemp == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return objTemp;
                }
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Reconnects and retries once. If the retry throws, the exception is not caught by
                // the sibling handlers and reaches the caller unwrapped.
                InicializaServer();
                object objTemp = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (objTemp == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return objTemp;
                }
            }
            catch (TimeoutException ex)
            {
                // Message is the exception type name, two spaces, then the inactivity text.
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        /// Obtener bloque de registros
        public object AS_GetRecords(String ProviderName, Int32 Count, out Int32 RecsOut, Int32 Options, String CommandText, ref object Params, ref object OwnerData)
        {
            // A null CommandText is replaced with an empty string before it is sent.
            if (CommandText == null)
            {
                CommandText = "";
            }
            // A DBNull Params becomes an empty string, which the next step wraps into a
            // one-element array.
            if (Params is DBNull)
            {
                Params = "";
            }
            Object[] objParams;
            // Arrays pass through unchanged and any other value is wrapped. For example, "abc"
            // becomes {"abc"}, DBNull becomes {""}, and null becomes {null}.
            if (Params is Object[] && !(Params is DBNull))
            {
                objParams = (Object[])Params;
            }
            else
            {
                objParams = new Object[1] { Params };
            }
            try
            {
                // The array the service hands back through objParams is not copied out; the
                // caller's Params is reset to an empty string on success.
                object objTemp = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref objParams, ref OwnerData);
                Params = "";
                return objTemp;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object objTemp = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref objParams, ref OwnerData);
                Params = "";
                return objTemp;
            }
            catch (TimeoutException ex)
            {
                // There is no separator between the type name and the text here, giving
                // "System.TimeoutExceptionEl tiempo...".
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// Solicitud de datos personalizada
        public object AS_DataRequest(String ProviderName, Object Data)
        {
            Object[] objData;
            // This cast runs outside the try, so a Data value that is neither DBNull nor an object
            // array throws InvalidCastException to the caller without COM wrapping.
            if (Data is DBNull == false)
            {
                objData = (Object[])Data;
            }
            else
            {
                // DBNull is sent as a single empty-string element.
                objData = new Object[1] { "" };
            }
            try
            {
                return com.AS_DataRequest(ProviderName, objData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, objData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// Obtener los proveedores del servidor
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// Obtener parámetros
        public object AS_GetParams(String ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// Realizar una acción sobre un registro especifico
        public object AS_RowRequest(String ProviderName, Object Row, Int32 RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// Ejecutar un comando en forma asíncrona
        public void AS_Execute(String ProviderName, String CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                // Unlike the other AS_ methods, AS_Execute does not reconnect; a communication
                // failure becomes a COMException carrying the raw message.
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public int ProgramLogin(object p_data_in, out object p_data_out, out System.String p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                // The cast is inside the try, so a non-array input ends in the general handler as
                // a COMException with only the message. Because g_data_in was stored first, that
                // invalid input would still be replayed on a later reconnect.
                object[] libPIn = (object[])p_data_in;
                object[] libPOut;
                int iRetorno;
                // The service's return code is passed through; InicializaServer treats any nonzero
                // value as a failed login.
                iRetorno = com.ProgramLogin(libPIn, out libPOut, out p_txtError);
                p_data_out = libPOut;
                return iRetorno;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                if (((IClientChannel)com).State == System.ServiceModel.CommunicationState.Opened == false)
                {
                    throw new COMException(ex.Message);
                }
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                // A timeout is reported through the return value rather than thrown: it returns
                // -1, sets p_data_out to a boxed 0 and puts the timeout message in p_txtError.
                // During a reconnect, this -1 makes InicializaServer throw with that message.
                p_data_out = 0;
                p_txtError = ex.Message;
                return -1;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }//fin Login

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] libPIn;
            // DBNull is sent as {""}. Any other non-array value throws InvalidCastException here,
            // outside the try.
            if (pDataIN is DBNull)
            {
                libPIn = new object[1] { "" };
            }
            else
            {
                libPIn = (object[])pDataIN;
            }
            try
            {
                object[] libPOut;
                int iRetorno;
                iRetorno = com.Generic(libPIn, out libPOut);
                pDataOUT = libPOut;
                return iRetorno;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // No reconnect is attempted; a communication failure is reported with the
                // inactivity text.
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }//Fin Generic

        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }//fin método BuscarFechaServidor

        public void ActualizarSalidas(System.String pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }

        }//fin ActualizarSalidas

        public void BuscarPathProgramaArreglo(object pArrPrograma, System.String pStParams, System.String pStTipUsua, System.String pStCodUsua, out object pDataOUT)
        {
            try
            {
                // pArrPrograma must be an object array. Otherwise the cast fails inside the try
                // and is reported as a COMException whose text starts with the
                // InvalidCastException type name.
                Object[] objlst = (Object[])pArrPrograma;
                Object[] objSalida;
                com.BuscarPathProgramaArreglo(objlst, pStParams, pStTipUsua, pStCodUsua, out objSalida);
                pDataOUT = objSalida;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }

        }//fin BuscarPathProgramaArreglo

        /// <summary>
        /// The service's integer result is returned unchanged.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] lstObjIn = (object[])pDataIN;
                return com.GenerarRMT(lstObjIn);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }//fin GenerarRMT

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] lstObjIn = (object[])pDataIN;
                com.AsignaEmpresa(lstObjIn);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }//fin AsignaEmpresa

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out System.String pStError)
        {
            try
            {
                object[] objIn = (object[])pDataIN;
                object[] objOut;
                // pStError is filled by the service itself; on any exception this method throws,
                // so the out values are never seen.
                int iRetorno = com.EjecutarSQL(objIn, out objOut, out pStError);
                pDataOUT = objOut;
                return iRetorno;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }//fin método EjecutarSQL

        public int Procesar(object PDataIn, out object PDataOut, out System.String PStError)
        {
            try
            {
                object[] lstObjIn = (object[])PDataIn;
                object[] lstObjOut;
                int iRetorno = com.Procesar(lstObjIn, out lstObjOut, out PStError);
                PDataOut = lstObjOut;
                return iRetorno;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                // Like ProgramLogin, a timeout here returns -1 with a boxed 0 output and the
                // message in PStError. Progreso, by contrast, throws on a timeout.
                PDataOut = 0;
                PStError = ex.Message;
                return -1;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }//fin método Procesar

        public int Progreso(object PDataIn, out object PDataOut, out System.String PStError)
        {
            try
            {
                object[] lstObjIn = (object[])PDataIn;
                object[] lstObjOut;
                int iRetorno = com.Progreso(lstObjIn, out lstObjOut, out PStError);
                PDataOut = lstObjOut;
                return iRetorno;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }//fin método Progreso

        /// <summary>
        /// COM creation by ProgId needs this public parameterless constructor; no channel exists
        /// until Set_Appserver is called.
        /// </summary>
        public KNmLiqss()
        {
        }

        /// <summary>
        /// Order matters: the channel is rebuilt before logging in, because ProgramLogin runs on
        /// com. The contract requires sessions, so a new channel needs a fresh login. A fault or
        /// communication failure inside this login escapes the caller's catch block.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(this.g_servidor, this.g_servicio);
            if (ProgramLogin(this.g_data_in, out g_data_out, out g_Txterror) != 0)
            {
                throw new COMException(g_Txterror);
            }

        }//fin InicializaServer


        /// <summary>
        /// The strings are stored before the channel is built, so a reconnect reuses them. Each
        /// call replaces com with the Channel of a new ServiceWrapper.
        /// </summary>
        public void Set_Appserver(string pStServidor, string pStServicio)
        {
            this.g_servidor = pStServidor;
            this.g_servicio = pStServicio;

            ServiceWrapper<IKNmLiqssWCF> factory = new ServiceWrapper<IKNmLiqssWCF>(pStServidor,pStServicio);

            this.com = factory.Channel;
        }//fin Set_Appserver

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }//fin OnChannelFaulted

        #region IDisposable Members

        /// <summary>
        /// Does nothing if Set_Appserver was never called. A faulted channel is aborted because
        /// calling Close on a faulted WCF channel throws, and any other state is closed normally.
        /// </summary>
        public void Dispose()
        {
            if (this.com != null)
            {
                if (((ICommunicationObject)this.com).State == CommunicationState.Faulted)
                {
                    ((ICommunicationObject)this.com).Abort();
                }
                else
                {
                    ((ICommunicationObject)this.com).Close();
                }
            }
        }//fin Dispose

        #endregion
    }//fin class KNmLiqss
}//fin namespace KNmLiqssBD
