/*
 * Raised by MobileSslStream.ReadAsync in place of a NullReferenceException, marked as ignorable.
 */
using System;

namespace Mobile.Connection.Connection.Sockets
{
    public class MobileSslStreamIgnorableException : Exception
    {
        public MobileSslStreamIgnorableException() : base("Exception in SSL stream is ignorable")
        {
        }
    }
}
