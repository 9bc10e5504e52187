/*
 * Supplies the editor's choices for a custom sensitivity flag name: every custom flag the default
 * sensitivity filter factory supports, sorted by label.
 */
using CyviRel.VAF.Configuration;
using CyviRel.VAF.Configuration.JsonEditor;
using CyviRel.VaultApplications.Logging.Sensitivity;
using System.Collections.Generic;
using System.Linq;

namespace CyviRel.VaultApplications.Logging.Configuration
{
    class CustomSensitivityFlagsOptionsProvider : IStableValueOptionsProvider
    {
        public IEnumerable<ValueOption> GetOptions(CyviRel.VAF.Configuration.AdminConfigurations.IConfigurationRequestContext context) => LogSensitivityFilterFactory.Default.GetSupportedCustomFlags().OrderBy(f => f.Label);
    }
}
