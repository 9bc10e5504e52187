// Stand-in for the platform's extensibility framework: serializable exceptions and stack traces
// that cross AppDomain boundaries, and metadata requests. Written from the callers in part 001.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using CyviRel.Extensibility.Common;

namespace CyviRel.Extensibility.Common
{
    /// <summary>The paths of the files whose contents are analysed for metadata.</summary>
    [Serializable]
    public class FileContentSourceCollection : List<string>
    {
    }
}

namespace CyviRel.Extensibility.IntelligenceServices
{
    /// <summary>A request for metadata suggestions.</summary>
    [Serializable]
    public class MetadataRequest
    {
        protected MetadataRequest(CyviRelAPI.PropertyValues existingMetadata, FileContentSourceCollection fileContents, string customData)
        {
            ExistingMetadata = existingMetadata;
            FileContents = fileContents;
            CustomData = customData;
        }

        protected MetadataRequest(CyviRelAPI.PropertyValues existingMetadata, FileContentSourceCollection fileContents, int objectType, CyviRelAPI.ObjVer targetObject, string customData)
            : this(existingMetadata, fileContents, customData)
        {
            ObjectType = objectType;
            TargetObject = targetObject;
        }

        public CyviRelAPI.PropertyValues ExistingMetadata { get; }

        public FileContentSourceCollection FileContents { get; }

        public int? ObjectType { get; }

        public CyviRelAPI.ObjVer TargetObject { get; }

        public string CustomData { get; }
    }
}

namespace CyviRel.Extensibility.Common.Exceptions
{
    /// <summary>
    /// A stack trace whose frames survive serialization: each frame is kept as data (method,
    /// file, line, column) and the method is found again when the trace is read back.
    /// </summary>
    [Serializable]
    public class SerializableStackTrace : StackTrace, ISerializable
    {
        private readonly StackFrame[] frames;

        public SerializableStackTrace(int skipFrames, bool fNeedFileInfo)
            : base(skipFrames + 1, fNeedFileInfo)
        {
            frames = base.GetFrames() ?? new StackFrame[0];
        }

        private SerializableStackTrace(StackFrame[] frames)
        {
            this.frames = frames;
        }

        protected SerializableStackTrace(SerializationInfo info, StreamingContext context)
        {
            var types = (string[])info.GetValue("Types", typeof(string[]));
            var tokens = (int[])info.GetValue("Tokens", typeof(int[]));
            var files = (string[])info.GetValue("Files", typeof(string[]));
            var lines = (int[])info.GetValue("Lines", typeof(int[]));
            var columns = (int[])info.GetValue("Columns", typeof(int[]));
            var methods = (string[])info.GetValue("Methods", typeof(string[]));
            frames = Enumerable.Range(0, types.Length)
                .Select(i => (StackFrame)new RestoredStackFrame(types[i], tokens[i], methods[i], files[i], lines[i], columns[i]))
                .ToArray();
        }

        public SerializableStackTrace AppendFrames(IEnumerable<StackFrame> frames) =>
            new SerializableStackTrace(this.frames.Concat(frames).ToArray());

        public override int FrameCount => frames.Length;

        public override StackFrame GetFrame(int index) => index >= 0 && index < frames.Length ? frames[index] : null;

        public override StackFrame[] GetFrames() => (StackFrame[])frames.Clone();

        public override string ToString()
        {
            var text = new StringBuilder();
            foreach (var frame in frames)
            {
                if (text.Length > 0)
                    text.Append(Environment.NewLine);
                text.Append("   at ").Append(Describe(frame));
                if (!string.IsNullOrEmpty(frame.GetFileName()))
                    text.Append($" in {frame.GetFileName()}:line {frame.GetFileLineNumber()}");
            }
            return text.ToString();
        }

        private static string Describe(StackFrame frame)
        {
            if (frame is RestoredStackFrame restored)
                return restored.MethodText;
            var method = frame.GetMethod();
            return method == null
                ? "<unknown method>"
                : $"{method.DeclaringType?.FullName}.{method.Name}({string.Join(", ", method.GetParameters().Select(p => p.ParameterType.Name + " " + p.Name))})";
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Methods", frames.Select(Describe).ToArray());
            info.AddValue("Types", frames.Select(f => f.GetMethod()?.DeclaringType?.AssemblyQualifiedName).ToArray());
            info.AddValue("Tokens", frames.Select(f => f.GetMethod()?.MetadataToken ?? 0).ToArray());
            info.AddValue("Files", frames.Select(f => f.GetFileName()).ToArray());
            info.AddValue("Lines", frames.Select(f => f.GetFileLineNumber()).ToArray());
            info.AddValue("Columns", frames.Select(f => f.GetFileColumnNumber()).ToArray());
        }

        /// <summary>A frame read back from data; its method is resolved from type and token.</summary>
        private class RestoredStackFrame : StackFrame
        {
            private readonly MethodBase method;

            public RestoredStackFrame(string typeName, int token, string methodText, string fileName, int line, int column)
                : base(fileName, line, column)
            {
                MethodText = methodText;
                try
                {
                    method = typeName == null ? null : Type.GetType(typeName)?.Module.ResolveMethod(token);
                }
                catch (ArgumentException)
                {
                    method = null;
                }
            }

            public string MethodText { get; }

            public override MethodBase GetMethod() => method;
        }
    }

    /// <summary>
    /// A serializable copy of an exception that carries the original type name, message, stack
    /// trace text and converted inner exception, so no other AppDomain needs the original type.
    /// </summary>
    [Serializable]
    public class AppDomainSafeException : Exception
    {
        private readonly string stackTrace;

        private AppDomainSafeException(Exception original)
            : base(original.Message, Convert(original.InnerException))
        {
            OriginalExceptionType = original.GetType().FullName;
            stackTrace = original.StackTrace;
        }

        protected AppDomainSafeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            OriginalExceptionType = info.GetString(nameof(OriginalExceptionType));
            stackTrace = info.GetString(nameof(StackTrace));
        }

        public string OriginalExceptionType { get; }

        public override string StackTrace => stackTrace;

        /// <summary>An already converted exception and null come back as they are.</summary>
        public static Exception Convert(Exception ex) =>
            ex == null || ex is AppDomainSafeException ? ex : new AppDomainSafeException(ex);

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(OriginalExceptionType), OriginalExceptionType);
            info.AddValue(nameof(StackTrace), stackTrace);
        }
    }

    public static class ExceptionHelper
    {
        /// <summary>
        /// The text of Exception.ToString, with every type name, inner ones included, taken from
        /// the callback.
        /// </summary>
        public static string ToString(Exception ex, Func<Exception, string> getExceptionTypeName)
        {
            var text = getExceptionTypeName(ex);
            if (!string.IsNullOrEmpty(ex.Message))
                text += ": " + ex.Message;
            if (ex.InnerException != null)
                text += " ---> " + ToString(ex.InnerException, getExceptionTypeName) + Environment.NewLine + "   --- End of inner exception stack trace ---";
            if (ex.StackTrace != null)
                text += Environment.NewLine + ex.StackTrace;
            return text;
        }
    }
}
