// Stand-in for the platform's vault API: a vault with its name, GUID, server attachments and the
// named values that the vault application framework stores in it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyviRelAPI
{
    public class Vault
    {
        private readonly Dictionary<string, string> storedValues = new Dictionary<string, string>();

        public Vault(string name, Guid guid)
        {
            Name = name;
            Guid = guid;
        }

        public string Name { get; set; }

        public Guid Guid { get; set; }

        public VaultServerAttachments ServerAttachments { get; } = new VaultServerAttachments();

        /// <summary>The GUID in braces, upper case.</summary>
        public string GetGUID() => Guid.ToString("B").ToUpperInvariant();

        public VaultServerAttachments GetVaultServerAttachments() => ServerAttachments;

        /// <summary>Reads a value stored under a namespace and key.</summary>
        public bool TryGetStoredValue(string @namespace, string key, out string value) =>
            storedValues.TryGetValue(@namespace + "\n" + key, out value);

        public void SetStoredValue(string @namespace, string key, string value) =>
            storedValues[@namespace + "\n" + key] = value;
    }

    /// <summary>The servers a vault is attached to.</summary>
    public class VaultServerAttachments : List<VaultServerAttachment>
    {
        /// <summary>The attachment of the current server, or null.</summary>
        public VaultServerAttachment GetCurrent() => this.FirstOrDefault(a => a.IsCurrent);
    }

    public class VaultServerAttachment
    {
        public VaultServerAttachment(string serverId, bool isCurrent)
        {
            ServerID = serverId;
            IsCurrent = isCurrent;
        }

        public string ServerID { get; }

        public bool IsCurrent { get; }
    }
}
