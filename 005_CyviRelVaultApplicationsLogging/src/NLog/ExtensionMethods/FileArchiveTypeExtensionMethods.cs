/*
 * Translates the library's own file-archive setting into NLog's FileArchivePeriod, so a configured
 * archive interval can be applied to an NLog file target.
 */
using CyviRel.VaultApplications.Logging.Resources.NLog.Targets.FileTarget;
using NLog.Targets;
using System;

namespace CyviRel.VaultApplications.Logging.NLog.ExtensionMethods
{
    internal static class FileArchiveTypeExtensionMethods
    {
        /// <summary>
        /// Each configuration value maps onto the NLog member of the same name; for example, Day
        /// becomes FileArchivePeriod.Day.
        /// </summary>
        public static FileArchivePeriod ToNLogArchivePeriod(this NLog.Targets.FileTargetConfigurationBase.FileArchiveType archiveType)
        {
            switch (archiveType)
            {
                case NLog.Targets.FileTargetConfigurationBase.FileArchiveType.None: return FileArchivePeriod.None;
                case NLog.Targets.FileTargetConfigurationBase.FileArchiveType.Day: return FileArchivePeriod.Day;
                case NLog.Targets.FileTargetConfigurationBase.FileArchiveType.Hour: return FileArchivePeriod.Hour;
                case NLog.Targets.FileTargetConfigurationBase.FileArchiveType.Minute: return FileArchivePeriod.Minute;
                case NLog.Targets.FileTargetConfigurationBase.FileArchiveType.Month: return FileArchivePeriod.Month;
                case NLog.Targets.FileTargetConfigurationBase.FileArchiveType.Year: return FileArchivePeriod.Year;
                // Any value without a case, such as a cast integer, throws with a localized
                // message naming that value.
                default: throw new NotImplementedException(String.Format(Exceptions.FileArchiveTypeCouldNotBeConverted, archiveType));
            }
        }
    }
}
