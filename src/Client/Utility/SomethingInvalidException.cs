/*
 * Parameterless exception type, raised by enum conversion on unparsable values.
 */
using System;

namespace jSLCore.Client.Utility
{
    public class SomethingInvalidException : Exception
    {
        public SomethingInvalidException() { }
    }
}
