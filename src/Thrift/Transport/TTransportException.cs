/*
 * Transport-layer exception that pairs an optional message with an ExceptionType code.
 */
namespace Thrift.Transport
{
    using System;

    public class TTransportException : TException
    {
        /// <summary>
        /// Set only by the constructors that take a type; otherwise Type reports Unknown, the
        /// enum's zero value.
        /// </summary>
        protected TTransportException.ExceptionType type;

        public TTransportException()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor, so no message is set.
        /// </summary>
        public TTransportException(TTransportException.ExceptionType type) : this()
        {
            this.type = type;
        }

        public TTransportException(TTransportException.ExceptionType type, string message) : base(message)
        {
            this.type = type;
        }

        public TTransportException(string message) : base(message)
        {
        }

        public TTransportException.ExceptionType Type
        {
            get
            {
                return this.type;
            }
        }

        public enum ExceptionType
        {
            Unknown,
            NotOpen,
            AlreadyOpen,
            TimedOut,
            EndOfFile
        }
    }
}
