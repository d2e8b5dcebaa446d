/*
 * Exception type that carries only a message, passed straight to the base constructor.
 */
using System;

namespace TELTATRO.Communication.Core;

public class DomainException : Exception
{
    public DomainException(string message)
        : base(message)
    { }
}
