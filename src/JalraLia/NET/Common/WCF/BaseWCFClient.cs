using System;
using System.ServiceModel;
using JalraLia.NET.Base.Utils;
using System.Threading;
using System.Threading.Tasks;

namespace JalraLia.NET.Common.WCF
{
    public abstract class BaseWCFClient<TInterface> where TInterface : Interfaces.IInterProcessCommunicationServiceWCF
    {
        protected abstract string PipeName { get; }

        protected ChannelFactory<TInterface> pipeFactory;
        protected TInterface pipeProxy;

        protected void CreatePipeProxy()
        {
            try
            {
                // A closed channel is disposed before it is dropped, while any other one is
                // aborted. Errors from the cast, Dispose or Abort are swallowed so that a fresh
                // proxy is still built below.
                if (pipeProxy != null)
                {
                    var channel = (IClientChannel)pipeProxy;
                    if (channel.State == CommunicationState.Closed)
                        channel.Dispose();
                    else
                        channel.Abort();
                    pipeProxy = default(TInterface);
                }
            }
            catch (Exception)
            {
                
            }
            // If RecreateFactory failed it leaves pipeFactory null, so CreateChannel throws here;
            // Ping catches that and tries again after its sleep.
            RecreateFactory();
            pipeProxy = pipeFactory.CreateChannel();
        }

        public TInterface PipeProxy
        {
            get
            {
                var channel = (IClientChannel)pipeProxy;
                if (pipeProxy == null || channel.State == CommunicationState.Faulted || channel.State == CommunicationState.Closed) CreatePipeProxy();
                return pipeProxy;
            }
            set => pipeProxy = value;
        }
        
        public BaseWCFClient()
        {
        }

        public virtual void RecreateFactory()
        {
            try
            {
                pipeFactory?.Abort();
                pipeFactory = new ChannelFactory<TInterface>(new NetNamedPipeBinding(), new EndpointAddress($@"net.pipe://localhost/{PipeName}/{PipeName}"));
            }
            catch (Exception e)
            {
                if (Tracer.IsTextFileTraceEnabled) Tracer.TraceException(e, nameof(RecreateFactory));
                pipeFactory = null;
            }
        }

        public virtual bool Ping()
        {
            int timeout = 5000;
            int waitStep = 1000;
            int timePassed = 0;
            // With a 5000 ms budget and 1000 ms steps, at most five attempts are made, one second
            // apart. For example, a helper whose pipe opens 2.5 s after launch answers on the
            // fourth attempt, at about 3 s.
            while (timePassed < timeout)
            {
                try
                {
                    return PipeProxy.Ping();
                }
                catch(Exception)
                {
                    try
                    {
                        CreatePipeProxy();
                    }
                    catch (Exception)
                    {
                    }
                }
                timePassed += waitStep;
                Thread.Sleep(waitStep);
            }
            return false;
        }

        public virtual async Task<bool> PingAsyncZ()
        {
            int timeout = 5000;
            int waitStep = 1000;
            int timePassed = 0;
            while (timePassed < timeout)
            {
                // Unlike Ping, a failure here does not force a new proxy. The PipeProxy getter
                // replaces it only if the channel is faulted or closed.
                try
                {
                    var returnValue = await PipeProxy.PingAsyncZ();
                    return returnValue;
                }
                catch (Exception)
                {
                }
                timePassed += waitStep;
                await Task.Delay(waitStep);
            }
            return false;
        }
    }
}
