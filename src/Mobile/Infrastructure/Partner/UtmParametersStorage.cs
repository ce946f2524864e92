/*
 * Reads the five values kept in a UtmParametersMemento, replaces them, and has them persisted. The
 * memento comes from a lazy instance that is created on the first read or write, and every later
 * call works on that same object. A write changes all five values and then asks the persistence
 * service to save the UtmParametersMemento type.
 */
using System;
using Core.Container;
using Mobile.Domain.Persistence;
using Mobile.ViewModels.Services.Advertising;

#nullable enable
namespace Mobile.Infrastructure.Partner
{
    [Export(InstanceKind.Single, typeof(IUtmParametersStorage))]
    public class UtmParametersStorage : IUtmParametersStorage
    {
        private readonly Lazy<UtmParametersMemento> _mementoLazy;
        private readonly IPersistenceService _persistenceService;

        public UtmParametersStorage(Lazy<UtmParametersMemento> mementoLazy, IPersistenceService persistenceService)
        {
            _mementoLazy = mementoLazy;
            _persistenceService = persistenceService;
        }

        public string? Source => _mementoLazy.Value.Source;
        public string? Medium => _mementoLazy.Value.Medium;
        public string? Campaign => _mementoLazy.Value.Campaign;
        public string? Term => _mementoLazy.Value.Term;
        public string? Gclid => _mementoLazy.Value.Gclid;

        public void SetParameters(string? source, string? medium, string? campaign, string? term, string? gclid)
        {
            // Every value is overwritten, so passing null for one of them clears it.
            var memento = _mementoLazy.Value;
            memento.Source = source;
            memento.Medium = medium;
            memento.Campaign = campaign;
            memento.Term = term;
            memento.Gclid = gclid;
            // SetParameters returns without waiting for this save to finish.
            _persistenceService.SaveMementoAsync<UtmParametersMemento>();
        }
    }
}
