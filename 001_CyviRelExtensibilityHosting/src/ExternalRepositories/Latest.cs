/*
 * Static shortcuts that forward their arguments unchanged to the Latest factory methods of
 * ObjectVersionIdentity and FileVersionIdentity.
 */
using CyviRel.Extensibility.ExternalRepositories;

namespace CyviRel.Extensibility.Hosting.ExternalRepositories
{
    public static class Latest
    {
        public static ObjectVersionIdentity ObjectVersionIdentity(ObjectIdentity objectIdentity)
        {
            // Fully qualified because inside this class the bare name would bind to the same-named
            // method group, not the type.
            return CyviRel.Extensibility.ExternalRepositories.ObjectVersionIdentity.Latest(objectIdentity);
        }
        public static ObjectVersionIdentity ObjectVersionIdentity(string type, string id)
        {
            return CyviRel.Extensibility.ExternalRepositories.ObjectVersionIdentity.Latest(type, id);
        }

        public static FileVersionIdentity FileVersionIdentity(string fileId)
        {
            return CyviRel.Extensibility.ExternalRepositories.FileVersionIdentity.Latest(fileId);
        }
    }
}
