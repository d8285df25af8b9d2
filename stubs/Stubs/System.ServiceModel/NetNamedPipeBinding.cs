// Stand-in for the client NetNamedPipeBinding of System.ServiceModel.NetNamedPipe, which no registry
// here serves (System.ServiceModel.Primitives, which is served, holds the rest of the client). It
// names the net.pipe scheme and carries no transport, so opening a channel with it fails here as it
// does when no helper process listens.
using System.ServiceModel.Channels;

namespace System.ServiceModel
{
    public class NetNamedPipeBinding : Binding
    {
        public override string Scheme => "net.pipe";

        public override BindingElementCollection CreateBindingElements()
        {
            return new BindingElementCollection();
        }
    }
}
