/*
 * An exception that carries only a message and adds nothing to Exception.
 */
using System;

namespace VELBELIX.RoutePlanner
{
    public class RoutePlannerServiceException : Exception
    {
        public RoutePlannerServiceException(string message) : base(message) { }
    }
}
