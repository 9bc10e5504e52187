/*
 * Holds the settings of a file logging target as a data contract that an editor can display and
 * that serializes to JSON. Each property here hides a base-class property with `new` and forwards
 * get and set to it. The values stay in the base, and this class adds the serialization order,
 * editor labels, defaults, visibility rules and the admin level needed to view or change each
 * setting. The two nested classes are the base's type arguments, so the inherited FileRotation and
 * Advanced members are typed as these nested classes. The ShouldSerialize overrides leave a value
 * out of the JSON when it equals the default the editor shows, and the rotation constructor sets
 * the defaults that two of those omitted values fall back to.
 */
using NLog;
using System.ComponentModel;
using System.Runtime.Serialization;
using CyviRel.VAF.Configuration;

namespace CyviRel.VaultApplications.Logging.NLog.Targets
{
	/// <summary>
	/// TypeName returns the fixed string "File", and the top-level settings carry Orders 1000,
	/// 1001, 1002 and int.MaxValue, so in the data contract they follow any base members with a
	/// lower Order.
	/// </summary>
	[DataContract]
	public class FileTargetConfiguration :
		FileTargetConfigurationBase<FileTargetConfiguration.AdvancedConfiguration, FileTargetConfiguration.FileRotationConfiguration>
	{
		/// <summary>
		/// The base constructor runs implicitly; the rotation defaults are set in
		/// FileRotationConfiguration's constructor instead.
		/// </summary>
		public FileTargetConfiguration()
		{
			// NOTE: Nothing. 
		}

		/// <summary>
		/// Groups KeepFileOpen and ConcurrentWrites, ordered 1 and 2, both viewable and changeable
		/// only at SystemAdmin level, while the outer properties use VaultAdmin.
		/// </summary>
		[DataContract]
		new public class AdvancedConfiguration :
			FileTargetConfigurationBase<FileTargetConfiguration.AdvancedConfiguration, FileTargetConfiguration.FileRotationConfiguration>.AdvancedConfiguration
		{
			#region KeepFileOpen

			/// <inheritdoc />
			[DataMember(Order = 1)]
			[JsonConfEditor (DefaultValue = true, Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_KeepFileOpen_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_KeepFileOpen_HelpText")]
            [Security(ViewBy = SecurityAttribute.UserLevel.SystemAdmin, ChangeBy = SecurityAttribute.UserLevel.SystemAdmin)]
            new public bool KeepFileOpen
			{
				// Stored in the base; the attribute's DefaultValue of true is what the editor
				// shows, while the starting stored value comes from the base.
				get => base.KeepFileOpen;
				set => base.KeepFileOpen = value;
			}
			#endregion

			#region ConcurrentWrites
			/// <inheritdoc />
			[DataMember(Order = 2)]
            [JsonConfEditor(DefaultValue = false, Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_AllowConcurrentWrites_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_AllowConcurrentWrites_HelpText")]
            [Security(ViewBy = SecurityAttribute.UserLevel.SystemAdmin, ChangeBy = SecurityAttribute.UserLevel.SystemAdmin)]
            new public bool ConcurrentWrites
			{
				// Also stored in the base; the editor default here is false.
				get => base.ConcurrentWrites;
				set => base.ConcurrentWrites = value;
			}
			#endregion
		}

		/// <summary>
		/// Every rotation setting except ArchiveType and CustomDateFormatString uses
		/// HideWhenArchiveTypeIsNotSet, so they vanish from the editor when ArchiveType is None;
		/// CustomDateFormatString is hidden by default and has its own ShowWhen.
		/// </summary>
		[DataContract]
		new public class FileRotationConfiguration :
			FileTargetConfigurationBase<FileTargetConfiguration.AdvancedConfiguration, FileTargetConfiguration.FileRotationConfiguration>.FileRotationConfiguration
		{
			/// <summary>
			/// Default value of <see cref="FileTargetConfigurationBase.NumberingType"/>
			/// </summary>
			internal const NumberingType DefaultNumberingType = NumberingType.Date;

			/// <summary>
			/// Default value of <see cref="FileTargetConfigurationBase.FileArchiveType"/>
			/// </summary>
			internal const FileArchiveType DefaultArchiveType = FileArchiveType.Day;

			/// <summary>
			/// Represents a string used to hide configuration option when <see cref="FileArchiveType"/> is not set.
			/// </summary>
			internal const string HideWhenArchiveTypeIsNotSet = ".parent._children{.key == 'ArchiveType' && .value == 'None' }";

			/// <summary>
			/// Default constructor.
			/// </summary>
			public FileRotationConfiguration()
			{
				// Assigning through the new properties writes the base values, so a new instance
				// starts with Date numbering and Day archiving, the same constants the
				// ShouldSerialize checks compare with; when a deserializer runs this constructor,
				// an omitted ArchiveType or Numbering reads back as that default.
				this.Numbering = DefaultNumberingType;
				// Starting at Day rather than None also keeps the HideWhen rule from hiding the
				// other rotation settings on a fresh instance, since that rule fires only on None.
				this.ArchiveType = DefaultArchiveType;
			}

			#region ArchiveType
			/// <inheritdoc />
            [DataMember]
			[JsonConfEditor(Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_ArchiveType_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_ArchiveType_HelpText", DefaultValue = DefaultArchiveType)]
            new public FileArchiveType ArchiveType
			{
				// ArchiveType has no HideWhen of its own because its value drives the visibility
				// of its sibling settings.
				get => base.ArchiveType;
				set => base.ArchiveType = value;
			}

			/// <summary>
			/// Returns true if property named <see cref="ArchiveType"/> should be serialized to JSON.
			/// </summary>
			public override bool ShouldSerializeArchiveType()
			{
				// Example: Day equals DefaultArchiveType, so this returns false and the member is
				// left out; None or any other value returns true and is written.
				return this.ArchiveType != DefaultArchiveType;
			}
			#endregion

			#region ArchiveAboveSize
			/// <inheritdoc />
			[DataMember]
			[JsonConfIntegerEditor(Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_ArchiveAboveSize_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_ArchiveAboveSize_HelpText", DefaultValue = DefaultArchiveAboveSize, Min = -1, Hidden = false, HideWhen = HideWhenArchiveTypeIsNotSet)]
            new public long ArchiveAboveSize
			{
				// The editor's lower bound here is -1, one below the 0 used for the archive count
				// and day limits.
				get => base.ArchiveAboveSize;
				set => base.ArchiveAboveSize = value;
			}

			/// <summary>
			/// Returns true if property named <see cref="ArchiveAboveSize"/> should be serialized to JSON.
			/// </summary>
			public override bool ShouldSerializeArchiveAboveSize()
			{
				// Compares with DefaultArchiveAboveSize, the same constant the editor shows, so a
				// size equal to it is not written.
				return (this.ArchiveAboveSize != DefaultArchiveAboveSize);
			}
			#endregion

			#region FolderName
			/// <inheritdoc />
			[DataMember(EmitDefaultValue = false)]
			[JsonConfEditor(Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_FolderName_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_FolderName_HelpText", Hidden = false, HideWhen = HideWhenArchiveTypeIsNotSet)]
            new public string FolderName
			{
				// EmitDefaultValue = false keeps a null folder name out of the data contract
				// output; no ShouldSerialize override for this property is declared here.
				get => base.FolderName;
				set => base.FolderName = value;
			}
			#endregion

			#region FileName
			/// <inheritdoc />
			[DataMember]
			[JsonConfEditor(Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_FileName_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_FileName_HelpText", DefaultValue = DefaultArchiveFileName, Hidden = false, HideWhen = HideWhenArchiveTypeIsNotSet)]
            new public string FileName
			{
				get => base.FileName;
				set => base.FileName = value;
			}

            /// <summary>
            /// Compares against DefaultArchiveFileName, the default the editor shows. The read goes
            /// through base.FileName, which is the same value the property exposes.
            /// </summary>
            public override bool ShouldSerializeFileName() => 
                base.FileName != DefaultArchiveFileName;
            #endregion

            #region Numbering 
            /// <inheritdoc />
            [DataMember]
			[JsonConfEditor(Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_Numbering_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_Numbering_HelpText", DefaultValue = DefaultNumberingType, Hidden = false, HideWhen = HideWhenArchiveTypeIsNotSet)]
            new public NumberingType Numbering
			{
				// The constructor and the editor both take DefaultNumberingType, so the two stay
				// in step if that constant changes.
				get => base.Numbering;
				set => base.Numbering = value;
			}

			/// <summary>
			/// Returns true if property named <see cref="Numbering"/> should be serialized to JSON.
			/// </summary>
			public override bool ShouldSerializeNumbering()
			{
				// Example: a new instance has Numbering set to Date, so this returns false until
				// another value is chosen.
				return this.Numbering != DefaultNumberingType;
			}
			#endregion

			#region ArchiveFilenameFormat
			/// <inheritdoc />
			[DataMember]
			[JsonConfEditor(Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_ArchiveFilenameFormat_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_ArchiveFilenameFormat_HelpText", DefaultValue = ArchiveFilenameFormat.Default, Hidden = false, HideWhen = HideWhenArchiveTypeIsNotSet)]
            new public ArchiveFilenameFormat ArchiveFilenameFormat
			{
				// The editor default is ArchiveFilenameFormat.Default; choosing Custom is one of
				// the two conditions that reveal CustomDateFormatString.
				get => base.ArchiveFilenameFormat;
				set => base.ArchiveFilenameFormat = value;
			}
			#endregion

			#region CustomDateFormatString
			/// <inheritdoc />
			[DataMember]
			[JsonConfEditor(Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_CustomDateFormatString_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_CustomDateFormatString_HelpText", Hidden = true, ShowWhen = ".parent{ ._children{ .key == 'ArchiveType' && .value != 'None' } && ._children{ .key == 'ArchiveFilenameFormat' && .value == 'Custom'} }")]
            new public string CustomDateFormatString
			{
				// Hidden = true keeps this out of the editor unless the ShowWhen selector finds,
				// under the same parent, ArchiveType not None and ArchiveFilenameFormat set to
				// Custom. Both must hold, so with ArchiveType None it stays hidden even when the
				// format is Custom.
				get => base.CustomDateFormatString;
				set => base.CustomDateFormatString = value;
			}
			#endregion

			#region MaximumArchiveFiles
			/// <inheritdoc />
			[DataMember]
			[JsonConfIntegerEditor(Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_MaxArchiveFiles_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_MaxArchiveFiles_HelpText", DefaultValue = DefaultMaximumArchiveFiles, Min = 0, Hidden = false, HideWhen = HideWhenArchiveTypeIsNotSet)]
            new public int MaximumArchiveFiles
			{
				// Min = 0 keeps negative counts out of the editor; the editor default is
				// DefaultMaximumArchiveFiles.
				get => base.MaximumArchiveFiles;
				set => base.MaximumArchiveFiles = value;
			}

			/// <summary>
			/// Returns true if property named <see cref="MaximumArchiveFiles"/> should be serialized to JSON.
			/// </summary>
			public override bool ShouldSerializeMaximumArchiveFiles()
			{
				// A count equal to DefaultMaximumArchiveFiles returns false and is omitted.
				return this.MaximumArchiveFiles != DefaultMaximumArchiveFiles;
			}
			#endregion

			#region MaximumArchiveDays
			/// <inheritdoc />
			[DataMember]
			[JsonConfIntegerEditor(Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_MaxArchiveDays_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotationConfiguration_MaxArchiveDays_HelpText", DefaultValue = DefaultMaximumArchiveDays, Min = 0, Hidden = false, HideWhen = HideWhenArchiveTypeIsNotSet)]
            new public int MaximumArchiveDays
			{
				// Same Min = 0 bound as MaximumArchiveFiles, and hidden with the other rotation
				// settings when ArchiveType is None.
				get => base.MaximumArchiveDays;
				set => base.MaximumArchiveDays = value;
			}

			/// <summary>
			/// Returns true if property named <see cref="MaximumArchiveDays"/> should be serialized to JSON.
			/// </summary>
			public override bool ShouldSerializeMaximumArchiveDays()
			{
				// The default shown by the editor is left out of the saved JSON.
				return this.MaximumArchiveDays != DefaultMaximumArchiveDays;
			}
			#endregion

		}

		#region TypeName
		/// <inheritdoc />
		public override string TypeName => "File";
		#endregion

		#region FolderName
		/// <inheritdoc />
		[DataMember(Order = 1000)]
		[JsonConfEditor(DefaultValue = DefaultFolderName, Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FolderName_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_LayoutRenderers_HelpText", Hidden = true, ShowWhen = ".parent._children{.key == 'Enabled' && .value == true }")]
        [Security(ViewBy = SecurityAttribute.UserLevel.VaultAdmin, ChangeBy = SecurityAttribute.UserLevel.VaultAdmin)]
        new public string FolderName
		{
			// Hidden until a sibling Enabled key is true, and requires VaultAdmin level to view or
			// change; its help text key is the layout renderer one, shared with FileName.
			get => base.FolderName;
			set => base.FolderName = value;
		}

        /// <summary>
		/// Returns true if property named <see cref="FolderName"/> should be serialized to JSON.
		/// </summary>
		public override bool ShouldSerializeFolderName()
        {
            // FolderName is saved only when it differs from DefaultFolderName, the default the
            // editor shows.
            return this.FolderName != DefaultFolderName;
        }
        #endregion

        #region FileName
        /// <inheritdoc />
        [DataMember(Order = 1001)]
		[JsonConfEditor(DefaultValue = DefaultFileName, Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileName_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_LayoutRenderers_HelpText", Hidden = true, ShowWhen = ".parent._children{.key == 'Enabled' && .value == true }")]
        [Security(ViewBy = SecurityAttribute.UserLevel.VaultAdmin, ChangeBy = SecurityAttribute.UserLevel.VaultAdmin)]
        new public string FileName
		{
			// Shown under the same Enabled condition as FolderName, with DefaultFileName as the
			// editor default.
			get => base.FileName;
			set => base.FileName = value;
		}

        /// <summary>
		/// Returns true if property named <see cref="FileName"/> should be serialized to JSON.
		/// </summary>
		public override bool ShouldSerializeFileName()
        {
            // Same rule as FolderName: the comparison is with DefaultFileName, the default the
            // editor shows.
            return this.FileName != DefaultFileName;
        }
        #endregion

        #region FileRotation
        /// <inheritdoc />
        [DataMember(Order = 1002, EmitDefaultValue = false)]
		[JsonConfEditor(Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotation_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_FileTarget_FileRotation_HelpText", Hidden = true, ShowWhen = ".parent._children{.key == 'Enabled' && .value == true }")]
        [Security(ViewBy = SecurityAttribute.UserLevel.VaultAdmin, ChangeBy = SecurityAttribute.UserLevel.VaultAdmin)]
        new public FileRotationConfiguration FileRotation
		{
			// Typed as the nested FileRotationConfiguration because the base is closed on it;
			// EmitDefaultValue = false keeps a null rotation object out of the data contract
			// output.
			get => base.FileRotation;
			set => base.FileRotation = value;
		}
		#endregion

		#region Advanced
		/// <inheritdoc />
		[DataMember(Order = int.MaxValue, EmitDefaultValue = false)]
		[JsonConfEditor(Label = "$$MFiles_VaultApplications_Logging_Advanced_Label", HelpText = "$$MFiles_VaultApplications_Logging_Advanced_HelpText", Hidden = true, ShowWhen = ".parent._children{.key == 'Enabled' && .value == true }")]
        [Security(ViewBy = SecurityAttribute.UserLevel.VaultAdmin, ChangeBy = SecurityAttribute.UserLevel.VaultAdmin)]
        new public AdvancedConfiguration Advanced
		{
			// Follows the same pattern as FileRotation and is typed as the nested
			// AdvancedConfiguration; its Order of int.MaxValue places it after every member with a
			// lower Order.
			get => base.Advanced;
			set => base.Advanced = value;
		}
		#endregion
	}
}
