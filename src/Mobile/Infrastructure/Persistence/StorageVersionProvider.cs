/*
 * Reads the version entry from a storage collection and turns it into a ScriptVersion. It prefers
 * the separate Major, Minor and ScriptNumber parts and falls back to parsing the legacy combined
 * Number.
 */
using System;
using Core.Container;
using Mobile.Domain.Persistence;
using Mobile.Infrastructure.Persistence.Mementoes;

namespace Mobile.Infrastructure.Persistence
{
    [Export(InstanceKind.Single, typeof(IStorageVersionProvider))]
    public class StorageVersionProvider : IStorageVersionProvider
    {
        public StorageVersionProvider(IMementoesIdentityMap mementoesIdentityMap)
        {
            _versionIdentity = mementoesIdentityMap.GetMementoIdentity(typeof(VersionMemento));
        }

        public ScriptVersion GetStorageScriptVersion(IStorageCollection storageCollection)
        {
            // The null-conditional reads below treat a null entry as having no fields.
            var dvt = storageCollection[_versionIdentity];
            // Convert.ToInt32 accepts whatever numeric type the stored value was read back as.
            int? number = dvt?["Number"] == null ? null : Convert.ToInt32(dvt["Number"]);
            var version = new VersionMemento
            {
                Number = number.GetValueOrDefault(),
                Major = dvt?["Major"] == null ? null : Convert.ToInt32(dvt["Major"]),
                Minor = dvt?["Minor"] == null ? null : Convert.ToInt32(dvt["Minor"]),
                ScriptNumber = dvt?["ScriptNumber"] == null ? null : Convert.ToInt32(dvt["ScriptNumber"])
            };

            var versionExists = IsFullVersionExistedAndCorrect(version);
            // With no full set of parts and a Number of 0 or missing, there is nothing to read
            // from, so this throws.
            if (!versionExists && number == 0)
            {
                throw new InvalidOperationException("Version does not exist in storage.");
            }

            // If any single part is missing, all parts are ignored and Number is parsed instead:
            // 10203 gives (1, 2, 3).
            return versionExists
                ? ScriptVersion.BuildFrom(version.Major!.Value, version.Minor!.Value, version.ScriptNumber!.Value)
                : NumberScriptVersionParser.BuildFromCombinedNumber(version.Number);
        }

        private static bool IsFullVersionExistedAndCorrect(VersionMemento versionMemento)
        {
            // All three parts must be present for the split form to be used.
            return versionMemento != null && versionMemento.Major != null && versionMemento.Minor != null && versionMemento.ScriptNumber != null;
        }

        private readonly string _versionIdentity;
    }
}
