/*
 * Points a KNmLiqss at the server:port and service given on the command line, logs in with the
 * given user and password, and asks for the server date only when login returns 0; any
 * COMException is caught and its message printed.
 */
using System;
using System.Runtime.InteropServices;
using KNmLiqssBD;

namespace Cliente
{
    /// Hace la parte del cliente COM: Cliente.exe servidor:puerto servicio usuario clave
    public static class Program
    {
        public static void Main(string[] args)
        {
            KNmLiqss liqss = new KNmLiqss();
            try
            {
                liqss.Set_Appserver(args[0], args[1]);
                object datos;
                string txtError;
                int iRetorno = liqss.ProgramLogin(new object[] { args[2], args[3] }, out datos, out txtError);
                // A 0 code means datos is an object[], joined with commas; any other code prints
                // txtError instead.
                Console.WriteLine("ProgramLogin: " + iRetorno + " " + (iRetorno == 0 ? string.Join(", ", (object[])datos) : txtError));
                if (iRetorno == 0)
                {
                    Console.WriteLine("BuscarFechaServidor: " + liqss.BuscarFechaServidor());
                }
                liqss.Dispose();
            }
            catch (COMException ex)
            {
                Console.WriteLine("COMException: " + ex.Message);
            }
        }//fin Main
    }//fin class Program
}//fin namespace Cliente
