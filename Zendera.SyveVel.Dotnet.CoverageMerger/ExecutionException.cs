/*
 * Carries a user-facing failure message, optionally with its cause; Main logs it and returns exit
 * code 1.
 */
using System;

namespace Zendera.SyveVel.Dotnet.CoverageMerger
{
    public class ExecutionException : Exception {
        public ExecutionException(string message) : base(message) { }

        public ExecutionException(string message, Exception innerException) : base(message, innerException) { }
    }
}
