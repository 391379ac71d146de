using System;
using System.ServiceModel;

namespace KactusDiscovery
{
    /// Crea el canal WCF de contrato T hacia el servicio pStServicio del servidor pStServidor (host:puerto)
    public class ServiceWrapper<T>
    {
        private T g_channel;

        public ServiceWrapper(string pStServidor, string pStServicio)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://" + pStServidor + "/" + pStServicio));
            this.g_channel = factory.CreateChannel();
        }

        public T Channel
        {
            get { return this.g_channel; }
        }
    }//fin class ServiceWrapper
}//fin namespace KactusDiscovery
