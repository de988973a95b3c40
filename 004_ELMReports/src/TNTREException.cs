/*
 * Declares an exception that adds no state of its own; every constructor only forwards its
 * arguments to PELVAVIOBaseException.
 */
#region
using System;
using System.Runtime.Serialization;
using ELM.Common.Utils;
#endregion

namespace ELM.Reports
{
    [Serializable()]
    public class TNTREException : PELVAVIOBaseException
    {
        public TNTREException()
        {
        }

        public TNTREException(string message)
            : base(message)
        {
        }

        public TNTREException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Called when the exception is deserialized; it hands the stored data to the base
        /// constructor.
        /// </summary>
        protected TNTREException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
