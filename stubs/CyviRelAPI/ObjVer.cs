// Stand-in for the platform's vault API: an object version's type, id and version.
using System;

namespace CyviRelAPI
{
    [Serializable]
    public class ObjVer
    {
        public ObjVer(int type, int id, int version)
        {
            Type = type;
            ID = id;
            Version = version;
        }

        public int Type { get; }

        public int ID { get; }

        public int Version { get; }
    }
}
