/*
 * Runs xUnit tests of KNmLiqss against the KNmLiqssWCF service hosted inside the test process.
 * Servidor opens two net.tcp hosts on separate local ports, a normal one and a slow one, and
 * connects a client to the normal one. xUnit builds that fixture once for KNmLiqssTests, so every
 * test shares one client and its server session. The slow host answers login and Procesar after
 * one second, and ConectarLento cuts the client's per-call timeout to 200 ms, so those calls are
 * expected to return a nonzero code.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmLiqssBD.ServiceReference;
using Xunit;

namespace KNmLiqssBD.Tests
{
    /// Servicio de reemplazo que tarda en responder el login y el proceso más que el plazo de ConectarLento
    public class ServicioLento : KNmLiqssWCF.KNmLiqssWCF, IKNmLiqssWCF
    {
        /// <summary>
        /// Because ServicioLento lists IKNmLiqssWCF again, C# maps the interface's ProgramLogin to
        /// this new method rather than the base one, so WCF calls reach the delayed version;
        /// without that re-listing the delay would never run.
        /// </summary>
        public new int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            // One second is well above the 200 ms timeout set in ConectarLento, so the client
            // gives up before the reply arrives.
            System.Threading.Thread.Sleep(1000);
            return base.ProgramLogin(pDataIN, out pDataOUT, out pStError);
        }

        public new int Procesar(object[] PDataIn, out object[] PDataOut, out string PStError)
        {
            System.Threading.Thread.Sleep(1000);
            return base.Procesar(PDataIn, out PDataOut, out PStError);
        }
    }//fin class ServicioLento

    /// Servidores de reemplazo en el proceso de las pruebas, abiertos antes de Set_Appserver, y un cliente conectado al primero
    public class Servidor : IDisposable
    {
        public const string Direccion = "localhost:8611";
        public const string DireccionLenta = "localhost:8612";
        /// <summary>
        /// Field initializers run in declaration order, so both hosts are open before Liqss
        /// connects in the next lines.
        /// </summary>
        private readonly ServiceHost g_host = KNmLiqssWCF.Program.Abrir("net.tcp://" + Direccion + "/KNmLiqssWCF", typeof(KNmLiqssWCF.KNmLiqssWCF));
        private readonly ServiceHost g_hostLento = KNmLiqssWCF.Program.Abrir("net.tcp://" + DireccionLenta + "/KNmLiqssWCF", typeof(ServicioLento));
        /// <summary>
        /// Shared by every test in KNmLiqssTests, so state such as the assigned company or the
        /// progress value carries from one test to the next.
        /// </summary>
        public readonly KNmLiqss Liqss = Conectar();

        public static KNmLiqss Conectar()
        {
            KNmLiqss liqss = new KNmLiqss();
            liqss.Set_Appserver(Direccion, "KNmLiqssWCF");
            return liqss;
        }

        /// Cliente del servicio lento, con un plazo por llamada menor que su demora
        public static KNmLiqss ConectarLento()
        {
            KNmLiqss liqss = new KNmLiqss();
            liqss.Set_Appserver(DireccionLenta, "KNmLiqssWCF");
            // Reads the private field com of KNmLiqss by reflection; if that field is renamed,
            // GetField gives null and GetValue throws NullReferenceException.
            IContextChannel canal = (IContextChannel)typeof(KNmLiqss).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(liqss);
            canal.OperationTimeout = TimeSpan.FromMilliseconds(200);
            return liqss;
        }

        /// <summary>
        /// Closes the shared client before the hosts it is connected to.
        /// </summary>
        public void Dispose()
        {
            this.Liqss.Dispose();
            this.g_host.Close();
            this.g_hostLento.Close();
        }
    }//fin class Servidor

    public class KNmLiqssTests : IClassFixture<Servidor>
    {
        private readonly KNmLiqss liqss;

        public KNmLiqssTests(Servidor servidor)
        {
            this.liqss = servidor.Liqss;
        }

        [Fact]
        public void Set_Appserver_AbreUnaSesionPropia()
        {
            object salida;
            string error;
            // The company is set only in the shared client's session. The new client gets its own
            // service instance, whose g_empresa was never assigned, so the first output slot is
            // null.
            this.liqss.AsignaEmpresa(new object[] { "EMP01" });
            using (KNmLiqss otro = Servidor.Conectar())
            {
                otro.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error);
            }
            Assert.Null(((object[])salida)[0]);
        }

        [Fact]
        public void ProgramLogin_DevuelveDatosOTextoDeError()
        {
            object salida;
            string error;
            Assert.Equal(0, this.liqss.ProgramLogin(new object[] { "usuario", "clave" }, out salida, out error));
            Assert.Equal("usuario", ((object[])salida)[0]);
            Assert.IsType<DateTime>(((object[])salida)[1]);
            // An empty user makes Vacio true, so the service returns 1 with "Usuario no
            // informado".
            Assert.NotEqual(0, this.liqss.ProgramLogin(new object[] { "", "clave" }, out salida, out error));
            Assert.NotEmpty(error);
            using (KNmLiqss lento = Servidor.ConectarLento())
            {
                // The login takes 1000 ms against a 200 ms timeout; the assertion expects the
                // client to report this as a nonzero code rather than throw.
                Assert.NotEqual(0, lento.ProgramLogin(new object[] { "usuario", "clave" }, out salida, out error));
            }
        }

        [Fact]
        public void Generic_EnviaLaEntradaYConDBNullEnviaCadenaVacia()
        {
            object salida;
            Assert.Equal(2, this.liqss.Generic(new object[] { "a", 5 }, out salida));
            Assert.Equal(new object[] { "a", 5 }, (object[])salida);
            // The assertions require the client to turn DBNull into a one-element array holding an
            // empty string, which the service echoes back with a count of 1.
            Assert.Equal(1, this.liqss.Generic(DBNull.Value, out salida));
            Assert.Equal(new object[] { "" }, (object[])salida);
        }

        [Fact]
        public void BuscarFechaServidor_DevuelveLaFechaDelServidor()
        {
            // The service runs in the same process, so its DateTime.Now differs from the test's
            // only by call time; one minute each way is ample.
            Assert.InRange(this.liqss.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidasYAS_Execute_LleganAlServidor()
        {
            // Passes as long as neither call throws; the service only logs these calls.
            object parametros = "p1";
            object datosPropios = null;
            this.liqss.ActualizarSalidas("NMLIQSS");
            this.liqss.AS_Execute("dspEmpleados", "DELETE", ref parametros, ref datosPropios);
        }

        [Fact]
        public void BuscarPathProgramaArreglo_DevuelveUnaRutaPorPrograma()
        {
            object salida;
            this.liqss.BuscarPathProgramaArreglo(new object[] { "NMLIQSS", "NMRMT" }, "", "A", "u1", out salida);
            // The service builds "/" + user type + "/" + user code + "/" + program and ignores the
            // parameter string.
            Assert.Equal(new object[] { "/A/u1/NMLIQSS", "/A/u1/NMRMT" }, (object[])salida);
        }

        [Fact]
        public void GenerarRMT_DevuelveLaRespuestaDelServidor()
        {
            // The service answers with the number of elements sent: 3.
            Assert.Equal(3, this.liqss.GenerarRMT(new object[] { "2026", "11", "EMP01" }));
        }

        [Fact]
        public void EjecutarSQL_UsaLaEmpresaAsignadaYConEntradaVaciaDevuelveError()
        {
            object salida;
            string error;
            this.liqss.AsignaEmpresa(new object[] { "EMP01" });
            Assert.Equal(0, this.liqss.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error));
            // Texto wraps the input array in braces, so {"SELECT 1"} becomes "{SELECT 1}", placed
            // after the company assigned just above.
            Assert.Equal(new object[] { "EMP01", "{SELECT 1}" }, (object[])salida);
            Assert.NotEqual(0, this.liqss.EjecutarSQL(new object[] { "" }, out salida, out error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void ProcesarYProgreso_InformanElAvanceYConEntradaVaciaDevuelveError()
        {
            object salida;
            string error;
            // A failed Procesar leaves the progress value alone; only the successful call on the
            // next line sets it to 100.
            Assert.NotEqual(0, this.liqss.Procesar(new object[] { "" }, out salida, out error));
            Assert.NotEmpty(error);
            Assert.Equal(0, this.liqss.Procesar(new object[] { "2026", "11" }, out salida, out error));
            // Progreso does not check its input, so an empty first element still returns 0 and the
            // value stored by the last successful Procesar.
            Assert.Equal(0, this.liqss.Progreso(new object[] { "" }, out salida, out error));
            Assert.Equal(new object[] { 100 }, (object[])salida);
            using (KNmLiqss lento = Servidor.ConectarLento())
            {
                Assert.NotEqual(0, lento.Procesar(new object[] { "2026", "11" }, out salida, out error));
            }
        }

        [Fact]
        public void Proveedores_GuardanYLeenRegistros()
        {
            int errores, registros;
            object datosPropios = null;
            object parametros = DBNull.Value;
            byte[] paquete = { 1, 2, 3 };
            // The service stores the packet under "dspNomina" in a static dictionary shared by all
            // sessions and returns null, which the assertion expects to come back as DBNull.Value.
            Assert.Equal(DBNull.Value, this.liqss.AS_ApplyUpdates("dspNomina", paquete, -1, out errores, ref datosPropios));
            Assert.Equal(0, errores);
            Assert.Contains("dspNomina", ((string)this.liqss.AS_GetProviderNames()).Split(','));
            // Gives back the same byte array stored by AS_ApplyUpdates above.
            Assert.Equal(paquete, this.liqss.AS_GetRecords("dspNomina", -1, out registros, 0, null, ref parametros, ref datosPropios));
            datosPropios = "p";
            Assert.Equal("dspNomina:p", this.liqss.AS_GetParams("dspNomina", ref datosPropios));
            Assert.Equal(7, this.liqss.AS_RowRequest("dspNomina", 7, 1, ref datosPropios));
            // The service answers with the element count, a colon, and the elements joined by "|":
            // 2 elements give "2:a|b".
            Assert.Equal("2:a|b", this.liqss.AS_DataRequest("dspNomina", new object[] { "a", "b" }));
            // "1:" means DBNull reached the service as a one-element array whose element prints as
            // empty.
            Assert.Equal("1:", this.liqss.AS_DataRequest("dspNomina", DBNull.Value));
        }

        [Fact]
        public void ErrorDelServidor_LlegaComoCOMExceptionConSuMensaje()
        {
            int registros;
            object parametros = "";
            object datosPropios = null;
            // An unknown provider makes the service throw a FaultException naming it; the client
            // is expected to rethrow it as a COMException that keeps that text.
            COMException ex = Assert.Throws<COMException>(() => this.liqss.AS_GetRecords("dspNoExiste", -1, out registros, 0, "", ref parametros, ref datosPropios));
            Assert.Contains("dspNoExiste", ex.Message);
        }

        [Fact]
        public void Dispose_CierraLaConexion()
        {
            KNmLiqss otro = Servidor.Conectar();
            otro.Dispose();
            // After Dispose, any further call is expected to fail with COMException.
            Assert.Throws<COMException>(() => otro.BuscarFechaServidor());
        }
    }//fin class KNmLiqssTests
}//fin namespace KNmLiqssBD.Tests
