/*
 * Identity factory: the default GetTransport returns its argument unwrapped, and subclasses may
 * override it.
 */
namespace Thrift.Transport
{
    public class TTransportFactory
    {
        public TTransportFactory()
        {
        }

        public virtual TTransport GetTransport(TTransport trans)
        {
            return trans;
        }
    }
}
