using System;
using System.Collections.Generic;
using Mobile.Domain.Persistence;

namespace Mobile.Infrastructure.Persistence
{
    public interface IMigrationScriptsProvider
    {
        /// <summary>
        /// Each script brings a storage up to its version.
        /// </summary>
        IReadOnlyDictionary<ScriptVersion, Action<IStorageCollection>> GetScripts();
    }
}
