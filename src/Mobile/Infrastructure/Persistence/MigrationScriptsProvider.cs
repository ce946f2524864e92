/*
 * Supplies the migration scripts, keyed by ScriptVersion. The dictionary is created empty, and the
 * same instance is returned on every call.
 */
using System;
using System.Collections.Generic;
using Core.Container;
using Mobile.Domain.Persistence;

namespace Mobile.Infrastructure.Persistence
{
    /// <summary>
    /// The app's migration scripts; this version has none.
    /// </summary>
    [Export(InstanceKind.Single, typeof(IMigrationScriptsProvider))]
    public class MigrationScriptsProvider : IMigrationScriptsProvider
    {
        private readonly Dictionary<ScriptVersion, Action<IStorageCollection>> _scripts = new();

        public IReadOnlyDictionary<ScriptVersion, Action<IStorageCollection>> GetScripts()
        {
            return _scripts;
        }
    }
}
