using CyviRel.VAF.Configuration;
using CyviRel.VaultApplications.Logging.NLog.ExtensionMethods;
using CyviRel.VaultApplications.Logging.Resources.NLog.Targets.FileTarget;
using NLog.Targets;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace CyviRel.VaultApplications.Logging.NLog.Targets
{
    /// <summary>
    /// Defines the configuration the NLog file target.
    /// </summary>
    /// <typeparam name="TAdvanced">The type of the advanced configuration.</typeparam>
    /// <typeparam name="TFileRotation">The type of the file rotation configuration.</typeparam>
    /// <seealso cref="CyviRel.VaultApplications.Logging.NLog.NLogLogTargetConfigurationBase" />
    [DataContract]
    public abstract class FileTargetConfigurationBase<TAdvanced, TFileRotation>
        : FileTargetConfigurationBase
        where TAdvanced 
                : FileTargetConfigurationBase<TAdvanced, TFileRotation>.AdvancedConfiguration, new()
        where TFileRotation 
                : FileTargetConfigurationBase<TAdvanced, TFileRotation>.FileRotationConfiguration, new()
    {
        #region Constants

        /// <summary>
        /// Defines the default format of dates inside the filename pattern of the archived files.
        /// </summary>
        internal const string DefaultArchiveDateFormat = "yyyyMMdd";
        /// <summary>
        /// Defines the default format of dates inside the filename pattern of the archived files (hourly rotation).
        /// </summary>
        internal const string DefaultArchiveDateFormatHour = "yyyyMMddHH";
        /// <summary>
        /// Defines the default format of dates inside the filename pattern of the archived files (minutely rotation).
        /// </summary>
        internal const string DefaultArchiveDateFormatMinute = "yyyyMMddHHmm";
        /// <summary>
        /// Defines the default format of dates inside the filename pattern of the archived files (monthly rotation).
        /// </summary>
        internal const string DefaultArchiveDateFormatMonth = "yyyyMM";
        /// <summary>
        /// Defines the default format of dates inside the filename pattern of the archived files (yearly rotation).
        /// </summary>
        internal const string DefaultArchiveDateFormatYear = "yyyy";
        /// <summary>
        /// Defines the default folder name of the log file.
        /// </summary>
        internal const string DefaultFolderName = "${tempdir}/logs/${vault-guid}/${application-guid}/${server-guid}";
        /// <summary>
        /// Defines the default filename of the log file inside the <see cref="DefaultFolderName"/> folder.
        /// </summary>
        internal const string DefaultFileName = "current.log";

        #endregion Constants

        /// <summary>
        /// Initializes a new instance of the <see cref="FileTargetConfigurationBase{TAdvanced, TFileRotation}"/> class.
        /// </summary>
        public FileTargetConfigurationBase()
        {
            // Starting from the defaults lets the ShouldSerialize methods leave these values out
            // of the stored configuration until an administrator changes them.
            FolderName = DefaultFolderName;
            // The default file name sits inside the default folder, so the combined path is the
            // folder pattern followed by "current.log".
            FileName = DefaultFileName;
        }

        /// <summary>
        /// Gets or sets the path to the file to be written.
        /// </summary>
        public string FolderName { get; set; }

        /// <summary>
        /// Gets a value indicating whether to serialize the property <see cref="FolderName"/> for persistence.
        /// </summary>
        /// <returns><c>true</c> to serialize the property <see cref="FolderName"/>; otherwise, <c>false</c> if we can omit it.</returns>
        public virtual bool ShouldSerializeFolderName() =>
            !string.IsNullOrWhiteSpace(FolderName) &&
            FolderName != DefaultFolderName;

        /// <summary>
        /// Gets or sets the path to the file to be written.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets a value indicating whether to serialize the property <see cref="FileName"/> for persistence.
        /// </summary>
        /// <returns><c>true</c> to serialize the property <see cref="FileName"/>; otherwise, <c>false</c> if we can omit it.</returns>
        public virtual bool ShouldSerializeFileName() =>
            !string.IsNullOrWhiteSpace(FileName) &&
            FileName != DefaultFileName;

        /// <summary>
        /// The file rotation configuration.
        /// </summary>
        public TFileRotation FileRotation { get; set; }

        /// <summary>
        /// Gets or sets the advanced configuration.
        /// </summary>
        [DataMember(Order = int.MaxValue, EmitDefaultValue = false)]
        [JsonConfEditor(
            Label = "$$MFiles_VaultApplications_Logging_Advanced_Label",
            HelpText = "$$MFiles_VaultApplications_Logging_Advanced_HelpText",
            Hidden = true,
            ShowWhen = ".parent._children{.key == 'Enabled' && .value == true }")]
        [Security(
            ChangeBy = SecurityAttribute.UserLevel.VaultAdmin,
            ViewBy = SecurityAttribute.UserLevel.VaultAdmin)]
        public new TAdvanced Advanced
        {
            // The value is stored in the base class typed as the base advanced configuration. The
            // as cast returns null if the stored object is not a TAdvanced, and callers such as
            // AsNLogTarget replace null with a fresh TAdvanced.
            get => (base.Advanced as TAdvanced);
            set => base.Advanced = value;
        }
        
        /// <summary>
        /// Returns the NLog target for this configuration.
        /// </summary>
        /// <returns>
        /// The NLog target.
        /// </returns>
        public override Target AsNLogTarget()
        {
            // Missing sub-configurations are replaced with new instances so that every NLog
            // setting below falls back to the same defaults the property initializers give. For
            // example, a missing FileRotation yields no time rotation, Date numbering, 7 days kept
            // and no size limit.
            var advanced = (Advanced ?? new TAdvanced());
            // The archive folder falls back to the main log folder when the rotation folder is
            // blank. A custom date format is used only when the Custom format is chosen and the
            // string is not blank; otherwise the format follows the rotation period.
            var rotation = (FileRotation ?? new TFileRotation());

            // Create the target configuration.
            var target = new FileTarget
            {
                Name = Name,
                Layout = ((string.IsNullOrWhiteSpace(advanced?.Layout))
                            ? DefaultLayout
                            : advanced?.Layout),
                KeepFileOpen = advanced?.KeepFileOpen ?? true,
                ConcurrentWrites = advanced?.ConcurrentWrites ?? true,
                FileName = Path.Combine(
                    this.FolderName ?? DefaultFolderName,
                    this.FileName ?? DefaultFileName),
                ArchiveEvery = (rotation?.ArchiveType ?? FileRotationConfiguration.DefaultArchiveType).ToNLogArchivePeriod(),
                ArchiveFileName = Path.Combine(
                    (!string.IsNullOrWhiteSpace(rotation?.FolderName))
                         ? rotation?.FolderName
                         : this.FolderName ?? DefaultFolderName,
                    rotation?.FileName ?? FileRotationConfiguration.DefaultArchiveFileName),
                ArchiveNumbering = (rotation?.Numbering ?? FileRotationConfiguration.DefaultNumberingType).ToNLogNumberingMode(),
                ArchiveDateFormat = ((rotation?.ArchiveFilenameFormat ?? FileTargetConfigurationBase.ArchiveFilenameFormat.Default) != FileTargetConfigurationBase.ArchiveFilenameFormat.Default &&
                                     ! string.IsNullOrWhiteSpace(rotation?.CustomDateFormatString))
                                        ? rotation?.CustomDateFormatString
                                        : GetDefaultArchiveDateFormat(rotation?.ArchiveType ?? FileTargetConfigurationBase.FileArchiveType.Day),
                MaxArchiveFiles = rotation?.MaximumArchiveFiles ?? FileRotationConfiguration.DefaultMaximumArchiveFiles,
                MaxArchiveDays = rotation?.MaximumArchiveDays ?? FileRotationConfiguration.DefaultMaximumArchiveDays,
                // The threshold is configured in kilobytes; NLog takes bytes. -1 stays -1 (off).
                ArchiveAboveSize = (rotation?.ArchiveAboveSize ?? FileRotationConfiguration.DefaultArchiveAboveSize) > 0
                                        ? rotation.ArchiveAboveSize * 1024
                                        : rotation?.ArchiveAboveSize ?? FileRotationConfiguration.DefaultArchiveAboveSize
            };

            // The target is returned without being registered; adding it to the logging
            // configuration is left to the caller.
            return target;
        }

        #region Formats

        /// <summary>
        /// Gets the default format of dates inside the filename pattern of the archived files.
        /// </summary>
        /// <returns>Returns the default format of dates inside the filename pattern of the archived files.</returns>
        internal static string GetDefaultArchiveDateFormat() =>
            GetDefaultArchiveDateFormat(FileTargetConfigurationBase.FileArchiveType.Day);

        /// <summary>
        /// Gets the default format of dates inside the filename pattern of the archived files.
        /// </summary>
        /// <param name="archiveType">Name of the date of the archived files.</param>
        /// <returns>
        /// Returns the default format of dates inside the filename pattern of the archived files.
        /// </returns>
        internal static string GetDefaultArchiveDateFormat(FileTargetConfigurationBase.FileArchiveType archiveType)
        {
            // This maps each rotation period to a date format just fine enough to tell the
            // archives apart. Hour gives "yyyyMMddHH" and Minute gives "yyyyMMddHHmm". Day, None
            // and any unknown value fall through to the daily "yyyyMMdd".
            switch (archiveType)
            {
                case FileTargetConfigurationBase.FileArchiveType.Hour:
                    // Hourly rotation needs the hour in the name, or two archives from the same
                    // day would collide.
                    return DefaultArchiveDateFormatHour;

                case FileTargetConfigurationBase.FileArchiveType.Minute:
                    // Minutely rotation adds the minutes for the same reason.
                    return DefaultArchiveDateFormatMinute;

                case FileTargetConfigurationBase.FileArchiveType.Month:
                    // Monthly rotation needs only the year and month.
                    return DefaultArchiveDateFormatMonth;

                case FileTargetConfigurationBase.FileArchiveType.Year:
                    // Yearly rotation needs only the year.
                    return DefaultArchiveDateFormatYear;

                // None shares the daily format, which keeps size-only rotation with date numbering
                // producing valid file names.
                default:
                    // Daily is the fallback format.
                    return DefaultArchiveDateFormat;
            }
        }

        #endregion Formats

        /// <summary>
        /// Gets the validation findings for the application configuration.
        /// </summary>
        /// <returns>
        /// Returns the validation findings.
        /// </returns>
        public override IEnumerable<ValidationFinding> GetValidationFindings()
        {
            // Findings from the base configuration are passed through first, and a null result
            // from the base is treated as an empty list.
            foreach (var finding in base.GetValidationFindings() ?? new ValidationFinding[] { })
                yield return finding;

            // A blank folder name is an error, because the log file path is built from it.
            if (string.IsNullOrWhiteSpace(FolderName))
                yield return new ValidationFinding(
                        ValidationFindingType.Error,
                        GetType().FullName + $".{nameof(FolderName)}",
                        ValidationFindings.FolderNameNotConfigured);
            // A yield return cannot appear inside a try block that has a catch clause. The outcome
            // of the path check is therefore recorded in this flag and reported after the try
            // block. Removing the flag and yielding from inside the try would stop the iterator
            // from compiling.
            bool folderNameInvalid = false;
            // Only the constructor call belongs inside the try block, so that any exception it
            // throws marks the folder as invalid.
            try
            {
                // Constructing a DirectoryInfo does not touch the disk or check that the folder
                // exists. It only rejects path text that cannot form a path, such as illegal
                // characters, so this catches malformed input without needing the folder to be
                // there yet.
                new DirectoryInfo(FolderName);
            }
            catch (Exception)
            {
                // Any exception from the constructor counts as an invalid folder. A blank or null
                // name that was already reported above throws here as well, so the administrator
                // may see both findings for it.
                folderNameInvalid = true;
            }
            // The finding is reported here, outside the try block, once the check has finished.
            if (folderNameInvalid)
                yield return new ValidationFinding(
                        ValidationFindingType.Error,
                        GetType().FullName + $".{nameof(FolderName)}",
                        ValidationFindings.FolderNameInvalid);

            // A blank file name is an error for the same reason: the log file path depends on it.
            if (string.IsNullOrWhiteSpace(FileName))
                yield return new ValidationFinding(
                        ValidationFindingType.Error,
                        GetType().FullName + $".{nameof(FileName)}",
                        ValidationFindings.FileNameNotConfigured);

            // Rotation findings come last and are added only when a rotation configuration is
            // present. A null FileRotation contributes nothing here, even though AsNLogTarget
            // substitutes defaults for it.
            foreach (var finding in (FileRotation as FileRotationConfiguration)?.GetValidationFindings() ?? new ValidationFinding[] { })
                yield return finding;
        }

        /// <summary>
        /// Defines advanced logging target configuration.
        /// </summary>
        [DataContract]
        public abstract class AdvancedConfiguration 
            : NLogLogTargetConfigurationBase.AdvancedConfiguration
        {
            #region Constants

            /// <summary>
            /// Defines the default value of <see cref="KeepFileOpen"/> property.
            /// </summary>
            internal const bool DefaultKeepFileOpen = true;
            /// <summary>
            /// Defines the default value of <see cref="ConcurrentWrites"/> property.
            /// </summary>
            internal const bool DefaultConcurrentWrites = false;

            #endregion Constants

            #region Configuration Serialization

            /// <summary>
            /// Gets a value indicating whether to serialize the configuration.
            /// </summary>
            /// <returns>
            /// <c>true</c> if to serialize the property; otherwise, <c>false</c>.
            /// </returns>
            public virtual bool ShouldSerializeKeepFileOpen() =>
                (!KeepFileOpen);

            /// <summary>
            /// Gets or sets a value indicating whether concurrent writes to the file are allowed.
            /// </summary>
            public bool ConcurrentWrites { get; set; } = DefaultConcurrentWrites;

            /// <summary>
            /// Gets a value indicating whether to serialize the configuration.
            /// </summary>
            /// <returns>
            /// <c>true</c> if to serialize the property; otherwise, <c>false</c>.
            /// </returns>
            public virtual bool ShouldSerializeConcurrentWrites() =>
                (ConcurrentWrites);

            /// <summary>
            /// Gets or sets a value indicating whether to keep the file open.
            /// </summary>
            public bool KeepFileOpen { get; set; } = DefaultKeepFileOpen;

            #endregion Configuration Serialization
        }

        /// <summary>
        /// Defines file rotation configuration for the logger.
        /// </summary>
        [DataContract]
        public abstract class FileRotationConfiguration
        {
            #region Constants

            /// <summary>
            /// The default value for <see cref="ArchiveType"/>.
            /// </summary>
            internal const FileTargetConfigurationBase.FileArchiveType DefaultArchiveType = FileTargetConfigurationBase.FileArchiveType.None;
            /// <summary>
            /// The default <see cref="Numbering"/> type.
            /// </summary>
            internal const FileTargetConfigurationBase.NumberingType DefaultNumberingType = FileTargetConfigurationBase.NumberingType.Date;
            /// <summary>
            /// The size to trigger the archive. Is in kilobytes. Use -1 to disable.
            /// </summary>
            internal const long DefaultArchiveAboveSize = -1;
            /// <summary>
            /// The maximum archive files that can exist before deleting the oldest file.
            /// </summary>
            internal const int DefaultMaximumArchiveFiles = 0;
            /// <summary>
            /// The maximum archive days that can exist before deleting the oldest file.
            /// </summary>
            internal const int DefaultMaximumArchiveDays = 7;
            /// <summary>
            /// The filename for the archived log file.
            /// </summary>
            internal const string DefaultArchiveFileName = "{#}.log";
            /// <summary>
            /// The display value for the properties shown when the archive type is set.
            /// </summary>
            internal const string ShowOnlyWhenArchiveTypeIsSet = @".parent._children{.key == 'ArchiveType' && .value != 'None' }";

            #endregion Constants

            #region Fields

            /// <summary>
            /// These backing fields exist so the setters can clamp values. The archive file count
            /// starts at 0, meaning no limit, and the other two start at their declared defaults,
            /// so a freshly created instance already matches what ShouldSerialize treats as
            /// default.
            /// </summary>
            private int maximumArchiveFiles;
            private long archiveAboveSize = DefaultArchiveAboveSize;
            private int maximumArchiveDays = DefaultMaximumArchiveDays;

            #endregion Fields

            #region Configuration Serialization

            /// <summary>
            /// Gets or sets the type of the date inside the file created.
            /// </summary>
            /// <value>
            /// Is the type of rotation of the logs.
            /// </value>
            /// <example>
            /// 3 = Rotation by day based on <see cref="FileTargetConfigurationBase.FileArchiveType.Day"/>
            /// </example>
            public FileTargetConfigurationBase.FileArchiveType ArchiveType { get; set; } = DefaultArchiveType;

            /// <summary>
            /// Gets a value indicating whether to serialize the property <see cref="ArchiveType"/> for persistence.
            /// </summary>
            /// <returns><c>true</c> to serialize the property <see cref="ArchiveType"/>; otherwise, <c>false</c> if we can omit it.</returns>
            public virtual bool ShouldSerializeArchiveType() =>
                ArchiveType != DefaultArchiveType;

            /// <summary>
            /// Gets or sets the size in kilobytes of the file created.
            /// </summary>
            /// <value>
            /// The size to start rotation.
            /// </value>
            public long ArchiveAboveSize 
            { 
                // The getter returns the value as stored, which has already been clamped by the
                // setter.
                get => archiveAboveSize;
                // Values below -1 are clamped to -1, the value that turns size-based archiving
                // off. For example, a configured -50 is stored as -1, which
                // ShouldSerializeArchiveAboveSize then treats as the default and omits. A value of
                // 0 or more passes through unchanged.
                set => archiveAboveSize = (value < -1)
                                            ? -1
                                            : value;
            }

            /// <summary>
            /// Gets a value indicating whether to serialize the property <see cref="ArchiveAboveSize"/> for persistence.
            /// </summary>
            /// <returns><c>true</c> to serialize the property <see cref="ArchiveAboveSize"/>; otherwise, <c>false</c> if we can omit it.</returns>
            public virtual bool ShouldSerializeArchiveAboveSize() =>
                ArchiveAboveSize != DefaultArchiveAboveSize;
            /// <summary>
            /// Gets or sets the folder where to save the file.
            /// </summary>
            /// <value>
            /// The folder for the archived log.
            /// </value>
            public string FolderName { get; set; }

            /// <summary>
            /// Gets a value indicating whether to serialize the property <see cref="FileName"/> for persistence.
            /// </summary>
            /// <returns><c>true</c> to serialize the property <see cref="FileName"/>; otherwise, <c>false</c> if we can omit it.</returns>
            public virtual bool ShouldSerializeFileName() =>
                FileName != DefaultArchiveFileName;

            /// <summary>
            /// Gets or sets the filename for the archived file.
            /// </summary>
            /// <value>
            /// The filename for the archived log.
            /// </value>
            public string FileName { get; set; } = DefaultArchiveFileName;

            /// <summary>
            /// Gets or sets the way that the archived files are named.
            /// </summary>
            /// <value>
            /// Defines how to name the archived files.
            /// </value>
            public FileTargetConfigurationBase.NumberingType Numbering { get; set; } = DefaultNumberingType;

            /// <summary>
            /// Gets a value indicating whether to serialize the property <see cref="Numbering"/> for persistence.
            /// </summary>
            /// <returns><c>true</c> to serialize the property <see cref="Numbering"/>; otherwise, <c>false</c> if we can omit it.</returns>
            public virtual bool ShouldSerializeNumbering() =>
                Numbering != DefaultNumberingType;

            /// <summary>
            /// Gets or sets the format of the dates in the names of the archived files.
            /// </summary>
            /// <value>
            /// The format of the archived file names.
            /// </value>
            public FileTargetConfigurationBase.ArchiveFilenameFormat ArchiveFilenameFormat { get; set; }

            /// <summary>
            /// Gets a value indicating whether to serialize the property <see cref="ArchiveFilenameFormat"/> for persistence.
            /// </summary>
            /// <returns><c>true</c> to serialize the property <see cref="ArchiveFilenameFormat"/>; otherwise, <c>false</c> if we can omit it.</returns>
            public virtual bool ShouldSerializeArchiveFilenameFormat() =>
                ArchiveFilenameFormat != FileTargetConfigurationBase.ArchiveFilenameFormat.Default;

            /// <summary>
            /// Gets or sets the custom date format used in the names of the archived files.
            /// </summary>
            /// <value>
            /// The custom date format.
            /// </value>
            /// <example>
            /// yyyy-MM-dd
            /// </example>
            public string CustomDateFormatString { get; set; }

            /// <summary>
            /// Gets a value indicating whether to serialize the property <see cref="CustomDateFormatString"/> for persistence.
            /// </summary>
            /// <returns><c>true</c> to serialize the property <see cref="CustomDateFormatString"/>; otherwise, <c>false</c> if we can omit it.</returns>
            public virtual bool ShouldSerializeCustomDateFormatString() =>
                !string.IsNullOrEmpty(CustomDateFormatString);

            /// <summary>
            /// Gets or sets the maximum number of archived files that may be kept before deleting old files
            /// </summary>
            /// <value>
            /// Use 0 disabled
            /// </value>
            public int MaximumArchiveFiles 
            { 
                // The getter returns the value as stored, which has already been clamped by the
                // setter.
                get => maximumArchiveFiles;
                // Negative counts are clamped to 0, which means no limit on the number of archive
                // files. For example, -3 is stored as 0 and is not serialized because it equals
                // the default.
                set => maximumArchiveFiles = (value < 0)
                                                ? 0
                                                : value;
            }

            /// <summary>
            /// Gets a value indicating whether to serialize the property <see cref="MaximumArchiveFiles"/> for persistence.
            /// </summary>
            /// <returns><c>true</c> to serialize the property <see cref="MaximumArchiveFiles"/>; otherwise, <c>false</c> if we can omit it.</returns>
            public virtual bool ShouldSerializeMaximumArchiveFiles() =>
                MaximumArchiveFiles != DefaultMaximumArchiveFiles;

            /// <summary>
            /// Gets or sets the maximum days of archived files that may be kept before deleting them.
            /// </summary>
            /// <value>
            /// Use 0 to keep forever.
            /// </value>
            public int MaximumArchiveDays 
            { 
                // The getter returns the value as stored, which has already been clamped by the
                // setter.
                get => maximumArchiveDays;
                // Negative day counts are clamped to 0, which keeps archives forever. The default
                // of 7 remains in effect until a non-negative value is set.
                set => maximumArchiveDays = (value < 0)
                                                ? 0
                                                : value;
            }

            /// <summary>
            /// Gets a value indicating whether to serialize the property <see cref="MaximumArchiveDays"/> for persistence.
            /// </summary>
            /// <returns><c>true</c> to serialize the property <see cref="MaximumArchiveDays"/>; otherwise, <c>false</c> if we can omit it.</returns>
            public virtual bool ShouldSerializeMaximumArchiveDays() =>
                MaximumArchiveDays != DefaultMaximumArchiveDays;

            #endregion Configuration Serialization

            #region Configuration validation

            /// <summary>
            /// Defines the regular expression for checking the placeholder in the archive filename.
            /// </summary>
            protected readonly Regex ValidFilenamePattern = new Regex(@"\{\#*?\}", RegexOptions.Compiled);

            /// <summary>
            /// Checks for the filename format for archive rotation.
            /// </summary>
            /// <returns><c>true</c> if the filename is valid; otherwise, <c>false</c>.</returns>
            /// <example>Find a string with "<c>{#}</c>".</example>
            protected virtual bool IsValidFilename() =>
                ValidFilenamePattern.IsMatch(FileName);

            /// <summary>
            /// Returns the validation findings found.
            /// </summary>
            /// <returns>
            /// The validation findings.
            /// </returns>
            public virtual IEnumerable<ValidationFinding> GetValidationFindings()
            {
                // When there is no time-based rotation, the archive name settings are not checked
                // and no rotation findings are produced at all.
                if (ArchiveType == FileTargetConfigurationBase.FileArchiveType.None)
                    yield break;

                // The pattern accepts braces containing zero or more '#' characters, such as "{#}"
                // or "{###}". A name without such a placeholder gives only a warning, not an
                // error, so the configuration can still be saved.
                if (!IsValidFilename())
                    yield return new ValidationFinding(
                            ValidationFindingType.Warning,
                            GetType().FullName + $".{nameof(FileName)}",
                            ValidationFindings.FileRotation_FileNameNotConfigured);

                // This uses the value after the setter has clamped it.
                if (MaximumArchiveFiles < 0)
                    yield return new ValidationFinding(
                            ValidationFindingType.Error,
                            GetType().FullName + $".{nameof(FileName)}",
                            string.Format(ValidationFindings.FileRotation_MaximumArchiveFilesLessThanZero, MaximumArchiveFiles));
            }
            #endregion Configuration validation
        }
    }

    /// <summary>
    /// Defines targets for file targets.
    /// </summary>
    public abstract class FileTargetConfigurationBase
        : NLogLogTargetConfigurationBase
    {
        #region Enumerations

        /// <summary>
        /// Defines the possible formats for the archive names.
        /// </summary>
        public enum ArchiveFilenameFormat
        {
            /// <summary>
            /// The default format.
            /// </summary>
            [JsonConfEditor(
                    Label = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_ArchiveFilenameFormat_Default_Label",
                    HelpText = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_ArchiveFilenameFormat_Default_HelpText")]
            Default = 0,

            /// <summary>
            /// The custom format. User-configured value. It will be based on a <see cref="string"/> format in <see cref="FileTargetConfigurationBase{TAdvanced, TFileRotation}.FileRotationConfiguration.CustomDateFormatString"/>.
            /// </summary>
            [JsonConfEditor(
                    Label = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_ArchiveFilenameFormat_Custom_Label",
                    HelpText = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_ArchiveFilenameFormat_Custom_HelpText")]
            Custom = 1,
        }

        /// <summary>
        /// Archive file type to wait to apply the rotation on log files.
        /// </summary>
        public enum FileArchiveType
        {
            /// <summary>
            /// No rotation.
            /// </summary>
            [JsonConfEditor(
                    Label = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_FileArchiveType_None_Label",
                    HelpText = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_FileArchiveType_None_HelpText")]
            None = 0,
            /// <summary>
            /// Keep logs based on the year.
            /// </summary>
            [JsonConfEditor(
                    Label = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_FileArchiveType_Yearly_Label",
                    HelpText = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_FileArchiveType_Yearly_HelpText")]
            Year = 1,
            /// <summary>
            /// Keep logs based on the year and month.
            /// </summary>
            [JsonConfEditor(
                    Label = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_FileArchiveType_Monthly_Label",
                    HelpText = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_FileArchiveType_Monthly_HelpText")]
            Month = 2,
            /// <summary>
            /// Keep logs based on the year, month and day.
            /// </summary>
            [JsonConfEditor(
                    Label = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_FileArchiveType_Daily_Label",
                    HelpText = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_FileArchiveType_Daily_HelpText")]
            Day = 3,
            /// <summary>
            /// Keep logs based on the year, month, day and hour.
            /// </summary>
            [JsonConfEditor(
                    Label = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_FileArchiveType_Hourly_Label",
                    HelpText = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_FileArchiveType_Hourly_HelpText")]
            Hour = 4,
            /// <summary>
            /// Keep logs based on the year, month, day, hour and minute.
            /// </summary>
            [JsonConfEditor(
                    Label = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_FileArchiveType_EveryMinute_Label",
                    HelpText = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_FileArchiveType_EveryMinute_HelpText")]
            Minute = 5,
        }

        /// <summary>
        /// Defines all numbering modes for file renaming.
        /// </summary>
        public enum NumberingType
        {
            /// <summary>
            /// A sequence. A number containing the count of the files will be saved. If the <see cref="global::NLog.Targets.FileTarget.MaxArchiveFiles"/> is defined, the rolling list of files will be based on the count.
            /// </summary>
            [JsonConfEditor(
                    Label = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_NumberingType_Sequence_Label",
                    HelpText = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_NumberingType_Sequence_HelpText")]
            Sequence = 0,
            /// <summary>
            /// Appends the date and a sequence number to the file name when archiving files.
            /// </summary>
            /// <seealso cref="global::NLog.Targets.ArchiveNumberingMode.DateAndSequence"/>
            [JsonConfEditor(
                    Label = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_NumberingType_DateAndSequence_Label",
                    HelpText = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_NumberingType_DateAndSequence_HelpText")]
            DateAndSequence = 3,
            /// <summary>
            /// Appends the file number to the file name when archiving files.
            /// </summary>
            /// <example>
            /// application.1.log, application.2.log,... to ... application.n.log.</example>
            [JsonConfEditor(
                    Label = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_NumberingType_Rolling_Label",
                    HelpText = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_NumberingType_Rolling_HelpText")]
            Rolling = 1,
            /// <summary>
            /// Appends the date to the file name when archiving files.
            /// </summary>
            [JsonConfEditor(
                    Label = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_NumberingType_Date_Label",
                    HelpText = "$$MFiles_VaultApplications_Logging_Targets_FileTarget_NumberingType_Date_HelpText")]
            Date = 2,
        }
        #endregion Enumerations
    }
}
