using System;

namespace VELBELIX.JoinFs.Exceptions
{
    public class JoinFsClientNotFoundException : Exception
    {
        public JoinFsClientNotFoundException(string message) : base(message) { }
    }
}
