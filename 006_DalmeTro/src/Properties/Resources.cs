/*
 * Copies the embedded icon's manifest resource stream into memory and returns its bytes; nothing
 * is cached, so every read of DummyIcon reopens the resource and gives a new array.
 */
using System.IO;

namespace DalmeTro.Properties
{
    /// <summary>The connector's embedded resources.</summary>
    internal static class Resources
    {
        /// <summary>A blank placeholder icon.</summary>
        internal static byte[] DummyIcon
        {
            get
            {
                using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("DalmeTro.Properties.DummyIcon.ico"))
                using (var copy = new MemoryStream())
                {
                    stream.CopyTo(copy);
                    return copy.ToArray();
                }
            }
        }
    }
}
