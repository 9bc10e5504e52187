/*
 * Builds the NLog file target that serves as the application's default log and exposes its
 * settings as a configuration-editor model. AsNLogTarget takes the FileTarget produced by the base
 * class and overwrites its file paths and rotation settings, using the constants here whenever
 * FileRotation or Advanced is null or a value is blank. GetDefaultTargetLoggingDirectory chooses
 * the log directory in this order: an environment variable, then a per-application variant of it,
 * then a temp-directory layout. The nested classes re-declare base properties only to attach
 * serialization, editor and security attributes, and their ShouldSerialize methods leave out
 * values equal to the defaults.
 */
#region Namespaces

using CyviRel.VaultApplications.Logging.NLog.ExtensionMethods;
using CyviRel.VAF.Configuration;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using NLog;
using NLog.Targets;
using System.IO;
using CyviRel.VaultApplications.Logging.NLog.LayoutRenderers.Application;

#endregion Namespaces

namespace CyviRel.VaultApplications.Logging.NLog.Targets
{
    /// <summary>
    /// Logs to the default file target.
    /// </summary>
    [DataContract]
    public sealed class DefaultTargetConfiguration
        : FileTargetConfigurationBase
        <DefaultTargetConfiguration.AdvancedConfiguration, DefaultTargetConfiguration.FileRotationConfiguration>
    {
        /// <summary>
        /// NLog resolves these layout renderers when it writes, so each vault, application and
        /// server gets its own folder. This value is used only when neither environment variable is
        /// set.
        /// </summary>
        internal const string DefaultFolderName = "${tempdir}/logs/${vault-guid}/${application-guid}/${server-guid}";
        internal const string DefaultFileName = "current.log";
        /// <summary>
        /// GetDefaultTargetLoggingDirectory reads this name as it stands, then with "-" and the
        /// uppercase application GUID appended.
        /// </summary>
        internal const string LogDirectoryEnvironmentVariable = "MFAPPLOGDIR";

        /// <summary>
        /// Creates a new default target configuration.
        /// </summary>
        public DefaultTargetConfiguration()
        {
            // Name comes from a resource string because the Name property below is hidden in the
            // editor and excluded from data contract serialization, so configuration never
            // supplies it.
            Name = Resources.NLog.Targets.DefaultTarget.Configuration.Name;
        }

        /// <inheritdoc />
        public override string TypeName => "Default";

        /// <inheritdoc />
        [JsonConfEditor(Hidden = true)]
        [IgnoreDataMember]
        public new string Name
        {
            // The property is re-declared only to change its attributes; the value is still stored
            // by the base class.
            get => base.Name;
            set => base.Name = value;
        }

        /// <inheritdoc />
        [DataMember(Order = 1002, EmitDefaultValue = false)]
        [JsonConfEditor(
            Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotation_Label",
            HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotation_HelpText",
            Hidden = true,
            ShowWhen = ".parent._children{.key == 'Enabled' && .value == true }")]
        [Security(ChangeBy = SecurityAttribute.UserLevel.Configuration, ViewBy = SecurityAttribute.UserLevel.Configuration)]
        public new FileRotationConfiguration FileRotation
        {
            // The property is re-declared to set its own label, hide it until the sibling Enabled
            // value is true, and limit it to configuration-level users. With EmitDefaultValue
            // false, a null section is left out of the serialized output.
            get => base.FileRotation;
            set => base.FileRotation = value;
        }

        /// <inheritdoc />
        [DataMember(Order = int.MaxValue, EmitDefaultValue = false)]
        [JsonConfEditor(
            Label = "$$MFiles_VaultApplications_Logging_Advanced_Label",
            HelpText = "$$MFiles_VaultApplications_Logging_Advanced_HelpText",
            Hidden = true,
            ShowWhen = ".parent._children{.key == 'Enabled' && .value == true }")]
        [Security(ChangeBy = SecurityAttribute.UserLevel.Administrator, ViewBy = SecurityAttribute.UserLevel.Administrator)]
        public new AdvancedConfiguration Advanced
        {
            // As with FileRotation, except that viewing and changing this section need
            // administrator level.
            get => base.Advanced;
            set => base.Advanced = value;
        }

        /// <inheritdoc />
        public override global::NLog.Targets.Target AsNLogTarget()
        {
            // The base class builds the target and sets anything not assigned below. The result
            // must be a FileTarget because every later line sets file-specific properties. Any
            // other type, or null, raises InvalidOperationException naming the actual type, or
            // "null".
            var built = base.AsNLogTarget();
            var target = built as FileTarget;
            if (null == target)
                throw new InvalidOperationException(
                    string.Format(
                        Resources.NLog.Exceptions.FileTargetDidNotReturnCorrectType,
                        built?.GetType()?.FullName ?? "null"));

            // The log file is always placed in the directory from
            // GetDefaultTargetLoggingDirectory. A blank FileName falls back to current.log, giving
            // for example the tempdir layout joined with current.log when no variable is set.
            // Path.Combine returns FileName alone if FileName is an absolute path.
            target.FileName = Path.Combine(GetDefaultTargetLoggingDirectory(), !string.IsNullOrWhiteSpace(FileName) ? FileName : DefaultFileName);
            // Archives go to the same directory. The environment variables are read again here,
            // once per call. A null FileRotation or a blank archive name falls back to
            // DefaultArchiveFileName.
            target.ArchiveFileName = Path.Combine(GetDefaultTargetLoggingDirectory(), !string.IsNullOrWhiteSpace(FileRotation?.FileName) ? FileRotation.FileName : FileRotationConfiguration.DefaultArchiveFileName);
            // Without an Advanced section, the file stays open and concurrent writes are off,
            // matching the editor defaults in AdvancedConfiguration.
            target.KeepFileOpen = Advanced?.KeepFileOpen ?? true;
            target.ConcurrentWrites = Advanced?.ConcurrentWrites ?? false;
            // A null FileRotation means daily archiving with DateAndSequence numbering. The
            // extension methods convert these enums to NLog's own values.
            target.ArchiveEvery = (FileRotation?.ArchiveType ?? FileArchiveType.Day).ToNLogArchivePeriod();
            target.ArchiveNumbering = (FileRotation?.Numbering ?? FileRotationConfiguration.DefaultNumberingType).ToNLogNumberingMode();
            // The custom string is used only when the format is not Default and
            // CustomDateFormatString is non-blank. For example, format Custom with an empty string
            // still gets GetDefaultArchiveDateFormat for the archive type, which is Day when
            // FileRotation is null.
            target.ArchiveDateFormat = (FileRotation?.ArchiveFilenameFormat ?? ArchiveFilenameFormat.Default) == ArchiveFilenameFormat.Default || string.IsNullOrWhiteSpace(FileRotation?.CustomDateFormatString)
                ? GetDefaultArchiveDateFormat(FileRotation?.ArchiveType ?? FileArchiveType.Day)
                : FileRotation?.CustomDateFormatString;
            // A null FileRotation gives 20 archive files, 7 days and a size threshold of 10485760
            // bytes.
            target.MaxArchiveFiles = FileRotation?.MaximumArchiveFiles ?? FileRotationConfiguration.DefaultMaximumArchiveFiles;
            target.MaxArchiveDays = FileRotation?.MaximumArchiveDays ?? FileRotationConfiguration.DefaultMaximumArchiveDays;
            target.ArchiveAboveSize = FileRotation?.ArchiveAboveSize ?? FileRotationConfiguration.DefaultArchiveAboveSize;
            // The method returns the same instance the base class built, now updated in place.
            return target;
        }

        /// <summary>
        /// Gets the default directory where log files will be put.
        /// </summary>
        /// <returns>The default directory where log files will be put.</returns>
        public static string GetDefaultTargetLoggingDirectory()
        {
            // The environment variable MFAPPLOGDIR can be used to alter the path of all log files put by this application.

            // Check if MFAPPLOGDIR is set and is valid.
            var customLogDirectory = Environment.GetEnvironmentVariable(LogDirectoryEnvironmentVariable);
            // A whitespace-only value counts as unset. A non-blank value is returned as it stands,
            // without checking that the directory exists.
            if (!string.IsNullOrWhiteSpace(customLogDirectory)) return customLogDirectory;

            // Check if MFAPPLOGDIR-GUID is set and is valid.
            customLogDirectory = Environment.GetEnvironmentVariable(LogDirectoryEnvironmentVariable + "-" + (ApplicationDefinition.Guid ?? Guid.Empty).ToString("D").ToUpper());
            // The variable name is MFAPPLOGDIR, a hyphen, then the GUID in hyphenated "D" format
            // uppercased. A null ApplicationDefinition.Guid is replaced by Guid.Empty rather than
            // throwing.
            if (!string.IsNullOrWhiteSpace(customLogDirectory)) return customLogDirectory;

            // Fallback to using tempdir.
            return DefaultFolderName;
        }

        /// <summary>
        /// This class hides the base nested class so that the generic base's Advanced property is
        /// typed to it. It re-declares the two file options only to give them editor defaults and
        /// security levels.
        /// </summary>
        [DataContract]
        public new class AdvancedConfiguration
            : FileTargetConfigurationBase
            <DefaultTargetConfiguration.AdvancedConfiguration, DefaultTargetConfiguration.FileRotationConfiguration>
            .AdvancedConfiguration
        {
            /// <inheritdoc />
            [DataMember(Order = 1)]
            [JsonConfEditor(
                DefaultValue = true,
                Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_KeepFileOpen_Label",
                HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_KeepFileOpen_HelpText")]
            [Security(ChangeBy = SecurityAttribute.UserLevel.Configuration, ViewBy = SecurityAttribute.UserLevel.Configuration)]
            public new bool KeepFileOpen
            {
                // This DataMember has no EmitDefaultValue setting, so KeepFileOpen is always
                // written. ConcurrentWrites below is left out when it is false.
                get => base.KeepFileOpen;
                set => base.KeepFileOpen = value;
            }

            /// <inheritdoc />
            [DataMember(Order = 2, EmitDefaultValue = false)]
            [JsonConfEditor(
                DefaultValue = false,
                Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_AllowConcurrentWrites_Label",
                HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_AllowConcurrentWrites_HelpText")]
            [Security(ChangeBy = SecurityAttribute.UserLevel.Configuration, ViewBy = SecurityAttribute.UserLevel.Configuration)]
            public new bool ConcurrentWrites
            {
                get => base.ConcurrentWrites;
                set => base.ConcurrentWrites = value;
            }
        }

        /// <summary>
        /// This section holds the rotation settings that AsNLogTarget reads. Several fields are
        /// hidden in the editor when ArchiveType is None.
        /// </summary>
        [DataContract]
        public class FileRotationConfiguration
            : FileTargetConfigurationBase
            <DefaultTargetConfiguration.AdvancedConfiguration, DefaultTargetConfiguration.FileRotationConfiguration>
            .FileRotationConfiguration
        {
            /// <summary>
            /// These defaults are also the fallbacks in AsNLogTarget, and the ShouldSerialize
            /// overrides compare against them.
            /// </summary>
            internal const FileArchiveType DefaultArchiveType = FileArchiveType.Day;
            /// <summary>
            /// This equals 10 × 1024 × 1024 bytes.
            /// </summary>
            internal const long DefaultArchiveAboveSize = 10485760L;
            internal const int DefaultMaximumArchiveFiles = 20;
            internal const int DefaultMaximumArchiveDays = 7;

            /// <summary>
            /// This editor condition hides the field it is attached to whenever the sibling
            /// ArchiveType value is 'None'.
            /// </summary>
            internal const string ShowOnlyWhenArchiveTypeIsSet = ".parent._children{.key == 'ArchiveType' && .value == 'None' }";

            internal const NumberingType DefaultNumberingType = NumberingType.DateAndSequence;

            /// <summary>
            /// Creates a new file rotation configuration.
            /// </summary>
            public FileRotationConfiguration()
            {
                // Assigning the defaults makes a new section match the editor defaults, so its
                // ShouldSerialize checks return false. FileName, ArchiveFilenameFormat and
                // CustomDateFormatString are not set here.
                ArchiveType = DefaultArchiveType;
                ArchiveAboveSize = DefaultArchiveAboveSize;
                MaximumArchiveFiles = DefaultMaximumArchiveFiles;
                MaximumArchiveDays = DefaultMaximumArchiveDays;
                Numbering = DefaultNumberingType;
            }

            /// <inheritdoc />
            [DataMember]
            [JsonConfEditor(
                Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_ArchiveType_Label",
                HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_ArchiveType_HelpText",
                DefaultValue = DefaultArchiveType)]
            public new FileArchiveType ArchiveType
            {
                // ShouldSerializeArchiveType below leaves this out of the output while it equals
                // Day.
                get => base.ArchiveType;
                set => base.ArchiveType = value;
            }

            /// <inheritdoc />
            public override bool ShouldSerializeArchiveType()
                => ArchiveType != DefaultArchiveType;

            /// <inheritdoc />
            [DataMember]
            [JsonConfIntegerEditor(
                Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_ArchiveAboveSize_Label",
                HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_ArchiveAboveSize_HelpText",
                DefaultValue = DefaultArchiveAboveSize,
                Min = 0,
                Hidden = false,
                HideWhen = ShowOnlyWhenArchiveTypeIsSet)]
            public new long ArchiveAboveSize
            {
                // The editor accepts values from 0 upward. The value is passed to NLog's
                // ArchiveAboveSize unchanged.
                get => base.ArchiveAboveSize;
                set => base.ArchiveAboveSize = value;
            }

            /// <inheritdoc />
            public override bool ShouldSerializeArchiveAboveSize()
                => ArchiveAboveSize != DefaultArchiveAboveSize;

            /// <inheritdoc />
            [DataMember]
            [JsonConfEditor(
                Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_FileName_Label",
                HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_FileName_HelpText",
                DefaultValue = DefaultArchiveFileName,
                Hidden = false,
                HideWhen = ShowOnlyWhenArchiveTypeIsSet)]
            public new string FileName
            {
                // A blank value here makes AsNLogTarget use DefaultArchiveFileName, and a value
                // equal to that default is not serialized.
                get => base.FileName;
                set => base.FileName = value;
            }

            /// <inheritdoc />
            public override bool ShouldSerializeFileName()
                => FileName != DefaultArchiveFileName;

            /// <inheritdoc />
            [DataMember]
            [JsonConfEditor(
                Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_Numbering_Label",
                HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_Numbering_HelpText",
                DefaultValue = DefaultNumberingType,
                Hidden = false,
                HideWhen = ShowOnlyWhenArchiveTypeIsSet)]
            public new NumberingType Numbering
            {
                // Not serialized while it equals DateAndSequence. AsNLogTarget converts it with
                // ToNLogNumberingMode.
                get => base.Numbering;
                set => base.Numbering = value;
            }

            /// <inheritdoc />
            public override bool ShouldSerializeNumbering()
                => Numbering != DefaultNumberingType;

            /// <inheritdoc />
            [DataMember]
            [JsonConfEditor(
                Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_ArchiveFilenameFormat_Label",
                HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_ArchiveFilenameFormat_HelpText",
                DefaultValue = ArchiveFilenameFormat.Default,
                Hidden = false,
                HideWhen = ShowOnlyWhenArchiveTypeIsSet)]
            public new ArchiveFilenameFormat ArchiveFilenameFormat
            {
                // This class declares no ShouldSerialize override for this property or for
                // CustomDateFormatString. Default makes AsNLogTarget derive the date format from
                // the archive type.
                get => base.ArchiveFilenameFormat;
                set => base.ArchiveFilenameFormat = value;
            }

            /// <inheritdoc />
            [DataMember]
            [JsonConfEditor(
                Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_CustomDateFormatString_Label",
                HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_CustomDateFormatString_HelpText",
                Hidden = true,
                ShowWhen = ".parent{ ._children{ .key == 'ArchiveType' && .value != 'None' } && ._children{ .key == 'ArchiveFilenameFormat' && .value == 'Custom'} }")]
            public new string CustomDateFormatString
            {
                // Shown only when ArchiveType is not None and the format is Custom. AsNLogTarget
                // ignores it unless the format is non-Default and the string is non-blank.
                get => base.CustomDateFormatString;
                set => base.CustomDateFormatString = value;
            }

            /// <inheritdoc />
            [DataMember]
            [JsonConfIntegerEditor(
                Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_MaxArchiveFiles_Label",
                HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_MaxArchiveFiles_HelpText",
                DefaultValue = DefaultMaximumArchiveFiles,
                Min = 0,
                Hidden = false,
                HideWhen = ShowOnlyWhenArchiveTypeIsSet)]
            public new int MaximumArchiveFiles
            {
                // The editor minimum is 0. The value reaches NLog's MaxArchiveFiles unchanged.
                get => base.MaximumArchiveFiles;
                set => base.MaximumArchiveFiles = value;
            }

            /// <inheritdoc />
            public override bool ShouldSerializeMaximumArchiveFiles()
                => MaximumArchiveFiles != DefaultMaximumArchiveFiles;

            /// <inheritdoc />
            [DataMember]
            [JsonConfIntegerEditor(
                Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_MaxArchiveDays_Label",
                HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_MaxArchiveDays_HelpText",
                DefaultValue = DefaultMaximumArchiveDays,
                Min = 0,
                Hidden = false,
                HideWhen = ShowOnlyWhenArchiveTypeIsSet)]
            public new int MaximumArchiveDays
            {
                // The editor minimum is 0. The value reaches NLog's MaxArchiveDays unchanged, and
                // it is not serialized while it equals 7.
                get => base.MaximumArchiveDays;
                set => base.MaximumArchiveDays = value;
            }

            /// <inheritdoc />
            public override bool ShouldSerializeMaximumArchiveDays()
                => MaximumArchiveDays != DefaultMaximumArchiveDays;
        }
    }
}
