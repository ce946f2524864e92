namespace Mobile.Infrastructure.Persistence
{
    public enum MigrationResult
    {
        /// <summary>
        /// The storage was already of the app's version, or new.
        /// </summary>
        Actual,
        ActualFromOlderVersion,

        /// <summary>
        /// A newer app wrote the storage; it is not migrated down.
        /// </summary>
        FailedFromNewerVersion
    }
}
