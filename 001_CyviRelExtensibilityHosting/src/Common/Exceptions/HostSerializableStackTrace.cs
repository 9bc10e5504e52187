using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using CyviRel.Extensibility.Common.Exceptions;

namespace CyviRel.Extensibility.Hosting.Common.Exceptions
{
    /// <summary>
    /// This class creates a serializable version of <see cref="StackTrace" />.
    /// </summary>
    [Serializable]
    public sealed class HostSerializableStackTrace : ISerializable
    {
        internal SerializableStackTrace StackTrace
        {
            get;
            private set;
        }

        /// <summary>
        /// Wraps an existing trace without capturing a new one; used by AppendFrames.
        /// </summary>
        internal HostSerializableStackTrace(SerializableStackTrace stackTrace)
        {
            StackTrace = stackTrace;
        }

        public HostSerializableStackTrace(int skipFrames, bool fNeedFileInfo)
        {
            // Rejected because skipFrames + 1 below would overflow.
            if (skipFrames == int.MaxValue)
                throw new ArgumentException("skipFrames cannot be int.MaxValue.");
            // Adds one frame so this constructor isn't part of the captured trace; for example,
            // skipFrames 0 gives a trace that starts at the caller.
            StackTrace = new SerializableStackTrace(skipFrames + 1, fNeedFileInfo);
        }

        /// <summary>
        /// Deserialization constructor, used when the trace arrives from another AppDomain; the key
        /// must match the one in GetObjectData.
        /// </summary>
        private HostSerializableStackTrace(SerializationInfo info, StreamingContext context)
        {
            StackTrace = (SerializableStackTrace)info.GetValue(nameof(HostSerializableStackTrace) + "::" + nameof(StackTrace), typeof(SerializableStackTrace));
        }

        /// <summary>
        /// Returns the inner SerializableStackTrace as its StackTrace base type.
        /// </summary>
        public StackTrace GetStackTrace()
        {
            return StackTrace;
        }

        /// <summary>
        /// Create a new stack trace, where the given frames are appended to current frames. 
        /// </summary>
        /// <param name="frames">Frames to append to current frames.</param>
        /// <returns>New stack trace related to frames.</returns>
        public HostSerializableStackTrace AppendFrames(IEnumerable<StackFrame> frames)
        {
            // Leaves this instance unchanged and returns a new wrapper around the appended trace.
            return new HostSerializableStackTrace(StackTrace.AppendFrames(frames));
        }

        public override string ToString()
        {
            return StackTrace.ToString();
        }

        //-------------------------------------------
        // ISerializable implementation
        //-------------------------------------------

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Stores the trace under a type-qualified key; renaming the class or the property
            // changes the key and breaks reading back data written earlier.
            info.AddValue(nameof(HostSerializableStackTrace) + "::" + nameof(StackTrace), StackTrace);
        }
    }
}
