// Stand-in for the Kactus KNmLiqssWCF application server: hosts IKNmLiqssWCF over net.tcp and answers
// each call from what it was sent, without database or payroll rules.
using System;
using System.ServiceModel;

namespace KNmLiqssWCF
{
    public static class Program
    {
        /// Crea y abre el host del servicio de tipo pTipo en la dirección dada
        public static ServiceHost Abrir(string direccion, Type pTipo)
        {
            ServiceHost host = new ServiceHost(pTipo);
            host.AddServiceEndpoint(typeof(KNmLiqssBD.ServiceReference.IKNmLiqssWCF), new NetTcpBinding(SecurityMode.None), direccion);
            host.Open();
            return host;
        }//fin Abrir

        public static void Main(string[] args)
        {
            string direccion = args.Length > 0 ? args[0] : "net.tcp://localhost:8523/KNmLiqssWCF";
            Abrir(direccion, typeof(KNmLiqssWCF));
            Console.WriteLine("Escuchando en " + direccion);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }//fin Main
    }//fin class Program
}//fin namespace KNmLiqssWCF
