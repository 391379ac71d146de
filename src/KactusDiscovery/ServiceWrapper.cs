using System;
using System.ServiceModel;

namespace KactusDiscovery
{
    /// Crea el canal WCF de contrato T hacia el servicio valueB del servidor valueA (host:puerto)
    public class ServiceWrapper<T>
    {
        private T g_channel;

        public ServiceWrapper(string valueA, string valueB)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://" + valueA + "/" + valueB));
            this.g_channel = factory.CreateChannel();
        }

        public T Channel
        {
            get { return this.g_channel; }
        }
    }//fin class ServiceWrapper
}//fin namespace KactusDiscovery
