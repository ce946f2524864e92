/*
 * Root memento for the storage's script version, kept both as a legacy combined Number and as
 * separate nullable parts.
 */
using System;
using Core.Mapper;
using Mobile.Domain.Persistence;

namespace Mobile.Infrastructure.Persistence.Mementoes
{
    public class VersionMemento : IRootMemento, IStorableMemento
    {
        [Obsolete("Use Major + Minor + ScriptNumber combination")]
        public int Number { get; set; }
        /// <summary>
        /// Null parts mean the storage only has the legacy Number, and StorageVersionProvider then
        /// falls back to parsing it.
        /// </summary>
        public int? Major { get; set; }
        public int? Minor { get; set; }
        public int? ScriptNumber { get; set; }
    }
}
