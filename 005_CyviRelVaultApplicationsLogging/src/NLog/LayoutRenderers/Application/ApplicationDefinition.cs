using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace CyviRel.VaultApplications.Logging.NLog.LayoutRenderers.Application
{

    /// <summary>
    /// Class that represents the contents of an M-Files application definition (appdef.xml) file.
    /// </summary>
    /// <example>
    /// <code>
    ///     bool multiServerCompatible = ApplicationDefinition.Instance.MultiServerCompatible;
    /// </code>
    /// </example>
    public class ApplicationDefinition
    {
        #region Public implementation

        /// <summary>
        /// Accessor to application definition.
        /// </summary>
        public static ApplicationDefinition Instance => instance;

        /// <summary>
        /// The current application's appdef Guid.
        /// </summary>
        public static Guid? Guid => instance?.data?.Guid;

        /// <summary>
        /// The applications's master Guid (if any).
        /// </summary>
        public static Guid? MasterApplicationGuid => instance?.data?.MasterApplicationGuid;

        /// <summary>
        /// Whether the Application is multi-server compatible.
        /// </summary>
        public static bool? MultiServerCompatible => instance?.data?.MultiServerCompatible;

        /// <summary>
        /// These return null until a definition with data has been loaded, including when no appdef
        /// file was found.
        /// </summary>
        public static string Name => instance?.data?.Name;
        public static string Description => instance?.data?.Description;
        public static string Publisher => instance?.data?.Publisher;
        public static string Copyright => instance?.data?.Copyright;
        public static Version Version => instance?.data?.Version;
        public static Version RequiredMFilesVersion => instance?.data?.RequiredMFilesVersion;
        public static string EventHandlerExtensionObjectName => instance?.data?.EventHandlerExtensionObjectName;

        /// <summary>
        /// Loads a new application definition from a specific file path.
        /// </summary>
        /// <param name="appDefPath"></param>
        public static void LoadFromAppDef(string appDefPath)
        {
            // Unlike the default constructor, an explicit path that does not exist throws rather
            // than leaving an empty definition.
            if (!File.Exists(appDefPath))
            {
                throw new System.IO.FileNotFoundException($"File not found, \"{appDefPath}\".");
            }

            // Replaces the process-wide instance, so every static accessor reads the new file from
            // then on.
            instance = new ApplicationDefinition(appDefPath);
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appDefPath">Path to the appdef file</param>
        private ApplicationDefinition(string appDefPath = null)
        {
            // Get the appdef file name. M-Files Desktop returns this in lowercase (appdef.xml). M-Files Admin returns 
            // this in uppercase (APPDEF.XML). The path should be exact, so we check both the upper and lower case variants.
            string appDefFileName = "appdef.xml";

            // With no path given, the working directory is tried first and the executing
            // assembly's folder only when the file is not there.
            if (appDefPath is null && !File.Exists(appDefFileName))
            {
                appDefFileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), appDefFileName);
            }

            // Ensure file exists
            if (!File.Exists(appDefPath ?? appDefFileName))
            {
                // With no file, data stays null and every static accessor returns null.
                return;
            }

            // Read the XML document at the root note to read the data, which is a proper XML. Could use an XmlDocument object to parse the file
            // if we want to don't just need the class to be serialized.

            using (var reader = new StreamReader(appDefPath ?? appDefFileName))
                data = (ApplicationDefinitionData)new XmlSerializer(typeof(ApplicationDefinitionData), new XmlRootAttribute(ApplicationDefinitionData.ElementNames.Root)).Deserialize(reader);
        }
        /// <summary>
        /// Built once at type initialisation from the default locations; LoadFromAppDef replaces
        /// it.
        /// </summary>
        private static ApplicationDefinition instance = new ApplicationDefinition();
        private readonly ApplicationDefinitionData data;

        /// <summary>
        /// A class that represents the data in the appdef.
        /// </summary>
        public class ApplicationDefinitionData : IXmlSerializable
        {
            /// <summary>
            /// Default parameterless constructor.
            /// </summary>
            public ApplicationDefinitionData()
            {
                // Fields absent from the file keep these defaults: empty GUIDs, empty strings,
                // null versions and false.
                Guid = System.Guid.Empty;
                MasterApplicationGuid = System.Guid.Empty;
                Name = String.Empty;
                Description = String.Empty;
                Publisher = String.Empty;
                Copyright = String.Empty;
                Version = null;
                RequiredMFilesVersion = null;
                EventHandlerExtensionObjectName = String.Empty;
                MultiServerCompatible = false;
            }

            /* Below follows all data defined in the appdef-file. */

            /// <summary>
            /// APP GUID
            /// </summary>
            public Guid Guid { get; private set; }

            /// <summary>
            /// Master APP GUID (if any)
            /// </summary>
            public Guid MasterApplicationGuid { get; private set; }

            /// <summary>
            /// Name
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// Description
            /// </summary>
            public string Description { get; private set; }

            /// <summary>
            /// Publisher
            /// </summary>
            public string Publisher { get; private set; }

            /// <summary>
            /// Copyright
            /// </summary>
            public string Copyright { get; private set; }

            /// <summary>
            /// Version of the application
            /// </summary>
            public Version Version { get; private set; }

            /// <summary>
            /// Minimum version of M-Files needed for this application to run.
            /// </summary>
            public Version RequiredMFilesVersion { get; private set; }

            /// <summary>
            /// Webhost assembly to use
            /// </summary>
            public string EventHandlerExtensionObjectName { get; set; }

            /// <summary>
            /// Whether the application is multi-server compatible.
            /// </summary>
            public bool MultiServerCompatible { get; set; }

            // Serialization

            public XmlSchema GetSchema() => null;

            /// <summary>
            /// Reads direct children of the root element only; any element whose first child node
            /// is not text at depth 2 is skipped.
            /// </summary>
            public void ReadXml(XmlReader reader)
            {
                // Positions on the root element before the loop reads its children.
                reader.MoveToContent();

                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }

                    var name = reader.Name;

                    // Extension objects are handled before the text check, because their content
                    // is nested elements rather than text.
                    if (name == ElementNames.ExtensionObjects)
                    {
                        var extensionObjectsReader = reader.ReadSubtree();

                        // Only the first extension object's name is taken; any further extension
                        // objects are ignored.
                        if (extensionObjectsReader.ReadToFollowing(ElementNames.ExtensionObject))
                        {
                            if (extensionObjectsReader.ReadToFollowing(ElementNames.ExtensionObjectName) && extensionObjectsReader.Read())
                            {
                                EventHandlerExtensionObjectName = extensionObjectsReader.Value;
                            }
                        }

                        // Closing the subtree reader leaves the outer reader after the
                        // extension-objects element, so the loop carries on with the next sibling.
                        extensionObjectsReader.Close();
                        continue;
                    }

                    // This Read moves onto the element's text node, so the switch below reads the
                    // element's value from reader.Value.
                    if (!reader.Read() || reader.NodeType != XmlNodeType.Text || reader.Depth != 2)
                    {
                        continue;
                    }

                    switch (name)
                    {
                        // Parse throws on a malformed GUID or version, which stops deserialising
                        // the whole file.
                        case ElementNames.Guid: Guid = System.Guid.Parse(reader.Value); break;

                        case ElementNames.Name: Name = reader.Value; break;

                        case ElementNames.Version: Version = new Version(reader.Value); break;

                        case ElementNames.Description: Description = reader.Value; break;

                        case ElementNames.Publisher: Publisher = reader.Value; break;

                        case ElementNames.Copyright: Copyright = reader.Value; break;

                        case ElementNames.RequiredMFilesVersion: RequiredMFilesVersion = new Version(reader.Value); break;

                        case ElementNames.MasterApplicationGuid: MasterApplicationGuid = System.Guid.Parse(reader.Value); break;

                        case ElementNames.ExtensionObjects:

                            var subReader = reader.ReadSubtree();
                            if (subReader.ReadToFollowing(ElementNames.ExtensionObject) && subReader.ReadToFollowing(ElementNames.ExtensionObjectName))
                            {
                                EventHandlerExtensionObjectName = subReader.Value;
                            }

                            subReader.Close();

                            break;

                        // Boolean.Parse accepts only "true" or "false" in any casing; other text
                        // throws.
                        case ElementNames.MultiServerCompatible: MultiServerCompatible = Boolean.Parse(reader.Value); break;
                    }
                }
            }

            public void WriteXml(XmlWriter writer)
            {
                throw new NotImplementedException();
            }

            protected internal static class ElementNames
            {
                /// <summary>
                /// The root element for the application definition.
                /// </summary>
                public const string Root = "application";

                /// <summary>
                /// Name of the M-Files sapplication.
                /// </summary>
                public const string Name = "name";

                /// <summary>
                /// Version of the M-Files application.
                /// </summary>
                public const string Version = "version";

                /// <summary>
                /// The unique Global Unique Identifier (GUID) of this M-Files application.
                /// </summary>
                public const string Guid = "guid";

                /// <summary>
                /// The Global Unique Identifier (GUID) of the M-Files application that this application depends on as a logic parent.
                /// </summary>
                public const string MasterApplicationGuid = "master-application-guid";

                /// <summary>
                /// A description of the M-Files application.
                /// </summary>
                public const string Description = "description";

                /// <summary>
                /// The name of the publisher of the M-Files application.
                /// </summary>
                public const string Publisher = "publisher";

                /// <summary>
                /// The copyright of the M-Files application.
                /// </summary>
                public const string Copyright = "copyright";

                /// <summary>
                /// The required M-Files version.
                /// </summary>
                public const string RequiredMFilesVersion = "required-mfiles-version";

                /// <summary>
                /// Container for the external extension object information.
                /// </summary>
                public const string ExtensionObjects = "extension-objects";

                /// <summary>
                /// A container for a single external extension object.
                /// </summary>
                public const string ExtensionObject = "extension-object";

                /// <summary>
                /// The name of an external extension object.
                /// </summary>
                public const string ExtensionObjectName = "name";

                /// <summary>
                /// Whether M-Files application is compatible with M-Files 2021 multi server architecture.
                /// </summary>
                public const string MultiServerCompatible = "multi-server-compatible";
            }
        }
    }
}
