/*
 * Translates the library's own archive numbering setting into NLog's ArchiveNumberingMode for an
 * NLog file target.
 */
using CyviRel.VaultApplications.Logging.Resources.NLog.Targets.FileTarget;
using NLog.Targets;
using System;

namespace CyviRel.VaultApplications.Logging.NLog.ExtensionMethods
{
    internal static class NumberingTypeExtensionMethods
    {
        /// <summary>
        /// Each value maps onto the NLog mode of the same name, so Rolling becomes
        /// ArchiveNumberingMode.Rolling.
        /// </summary>
        public static ArchiveNumberingMode ToNLogNumberingMode(this NLog.Targets.FileTargetConfigurationBase.NumberingType numberingType)
        {
            switch (numberingType)
            {
                case NLog.Targets.FileTargetConfigurationBase.NumberingType.Date: return ArchiveNumberingMode.Date;
                case NLog.Targets.FileTargetConfigurationBase.NumberingType.Rolling: return ArchiveNumberingMode.Rolling;
                case NLog.Targets.FileTargetConfigurationBase.NumberingType.Sequence: return ArchiveNumberingMode.Sequence;
                case NLog.Targets.FileTargetConfigurationBase.NumberingType.DateAndSequence: return ArchiveNumberingMode.DateAndSequence;
                // A value without a case, such as a cast integer, throws with a localized message
                // naming it rather than falling back to a default mode.
                default: throw new NotImplementedException(String.Format(Exceptions.NumberingTypeCouldNotBeConverted, numberingType));
            }
        }
    }
}
