/*
 * Declares a data-library exception derived from ApplicationException, with the usual message and
 * inner-exception constructors.
 */
using System;

namespace MicroManager.DataLibrary
{
    public class DataLibraryException : ApplicationException
    {
        public DataLibraryException() { }
        public DataLibraryException(string message) : base(message) { }
        public DataLibraryException(string message, Exception inner) : base(message, inner) { }
    }
}
