/*
 * Tests the persistence layer beneath the settings services. A memento saved by one container is
 * read by another that shares its data folder. A file stamped with a newer version is neither
 * migrated nor overwritten, and a storage without a version is stamped with the newest. Combined
 * version numbers are split into parts, the JSON formatter round-trips every value kind its
 * converters mark, and a corrupted or locked file loads as a failed, empty storage. No app is
 * started here; each test resolves the services it needs and calls them directly.
 */
using Core.Mapper;
using Mobile.Domain.Application.Themes;
using Mobile.Domain.Chart;
using Mobile.Domain.Drawings;
using Mobile.Domain.Persistence;
using Mobile.Domain.Plugin;
using Mobile.Infrastructure.Persistence;
using Xunit;

namespace Mobile.Tests.Persistence;

public class StorageTests
{
    [Fact]
    public async Task SavedMementoIsReadBackByANewAppFromTheSameFolder()
    {
        var first = new TestContainer();
        // The memento is the live object the service saves, so editing its Settings is enough
        // before SaveMementoAsync.
        var memento = first.Get<IPersistenceService>().GetMemento<PluginsMemento>();
        memento.Settings[7] = new PluginSettingsMemento { IsEnabled = true, SortOrder = 3 };
        await first.Get<IPersistenceService>().SaveMementoAsync<PluginsMemento>();

        // A second container on the same folder holds nothing in memory and has to read the file.
        var restored = new TestContainer(first.DataFolder).Get<IPersistenceService>().GetMemento<PluginsMemento>();

        Assert.True(restored.Settings[7].IsEnabled);
        Assert.Equal(3, restored.Settings[7].SortOrder);
    }

    [Fact]
    public async Task FileFromANewerVersionIsNotReadNorOverwritten()
    {
        var container = new TestContainer();
        // A storage stamped with version 99.0.0 and holding its own InviteAppName value.
        var newer = new Dictionary<string, DynamicVariantType>
        {
            [typeof(Mobile.Infrastructure.Persistence.Mementoes.VersionMemento).FullName] = ScriptVersion.BuildFrom(99, 0, 0).ToDynamicVariantType(),
            [typeof(InviteAppNameMemento).FullName] = Storage(("InviteAppName", "newer"))
        };
        // The path has no extension, yet the file read back is StorageFile, settings.json.
        await container.Get<IFileStorage>().SaveStorageToFile(Path.Combine(container.DataFolder, "settings"), newer);
        var written = File.ReadAllText(container.StorageFile);

        var storage = new Dictionary<string, DynamicVariantType>(newer);
        // Migration is run on a copy and refuses with FailedFromNewerVersion.
        Assert.Equal(MigrationResult.FailedFromNewerVersion, container.Get<IStorageMigrator>().MigrateStorage(new StorageCollection(storage)));

        var service = container.Get<IInviteAppNamePersistenceService>();
        // The service ignores the newer file and reads empty. Setting and saving a value then
        // leaves the file text exactly as it was written.
        Assert.Equal(string.Empty, service.InviteAppName);
        service.InviteAppName = "mine";
        await container.Get<IPersistenceService>().SaveMementoAsync<InviteAppNameMemento>();
        Assert.Equal(written, File.ReadAllText(container.StorageFile));
    }

    [Fact]
    public void StorageWithoutVersionIsStampedWithTheNewest()
    {
        var migrator = new TestContainer().Get<IStorageMigrator>();
        var storage = new StorageCollection(new Dictionary<string, DynamicVariantType>());

        // An empty storage is treated as current. Migration adds a version memento with Number 1
        // and reports Actual, and a second run reports Actual again.
        Assert.Equal(MigrationResult.Actual, migrator.MigrateStorage(storage));

        var version = storage[typeof(Mobile.Infrastructure.Persistence.Mementoes.VersionMemento).FullName];
        Assert.Equal(1, version["Number"]);
        Assert.Equal(ScriptVersion.BuildFrom(0, 0, 1), migrator.MaxScriptVersion);
        Assert.Equal(MigrationResult.Actual, migrator.MigrateStorage(storage));
    }

    [Fact]
    public void CombinedVersionNumbersAreSplitByTheirLayout()
    {
        // As these cases show, the number of digits picks the layout. 10203 and 1203 both read as
        // 1.2.3, 999 reads as patch 999, and a six-digit number throws.
        Assert.Equal(ScriptVersion.BuildFrom(1, 2, 3), NumberScriptVersionParser.BuildFromCombinedNumber(10203));
        Assert.Equal(ScriptVersion.BuildFrom(1, 2, 3), NumberScriptVersionParser.BuildFromCombinedNumber(1203));
        Assert.Equal(ScriptVersion.BuildFrom(0, 0, 999), NumberScriptVersionParser.BuildFromCombinedNumber(999));
        Assert.Throws<InvalidOperationException>(() => NumberScriptVersionParser.BuildFromCombinedNumber(100000));
        // Negative parts are rejected. Comparison goes part by part, so 1.0.0 ranks above 0.99.99.
        Assert.Throws<ArgumentOutOfRangeException>(() => ScriptVersion.BuildFrom(-1, 0, 0));
        Assert.True(ScriptVersion.BuildFrom(1, 0, 0) > ScriptVersion.BuildFrom(0, 99, 99));
    }

    [Fact]
    public void EveryConverterMarkerKindRoundTrips()
    {
        var formatter = new TestContainer().Get<IJsonPersistenceFormatter>();
        var nested = Storage(("Name", "nested"));
        // One entry per converter marker kind: scalars, null, a nested storage, lists,
        // dictionaries keyed by long, by string and by three enums, typed scalar dictionaries, and
        // a type from another assembly.
        var value = Storage(
            ("Int", 3), ("Double", 1.5), ("Flag", true), ("Text", "a"), ("Nothing", null),
            ("Nested", nested),
            ("Dates", new List<DateTime> { new(2026, 1, 2, 0, 0, 0, DateTimeKind.Utc) }),
            ("Strings", new List<string> { "x", "y" }),
            ("Storages", new List<IObjectStorage> { nested }),
            ("ByLong", new Dictionary<long, IObjectStorage> { [5] = nested }),
            ("ByString", new Dictionary<string, IObjectStorage> { ["k"] = nested }),
            ("ByDrawing", new Dictionary<DrawingType, IObjectStorage> { [DrawingType.Text] = nested }),
            ("ByTheme", new Dictionary<Theme, IObjectStorage> { [Theme.Dark] = nested }),
            ("ByColor", new Dictionary<ChartColorParameter, IObjectStorage> { [ChartColorParameter.Grid] = nested }),
            ("StringDecimal", new Dictionary<string, decimal> { ["k"] = 1.25m }),
            ("IntDecimal", new Dictionary<int, decimal> { [2] = 2.5m }),
            ("LongBool", new Dictionary<long, bool> { [3] = true }),
            ("LongLong", new Dictionary<long, long> { [4] = 40 }),
            ("LongString", new Dictionary<long, string> { [6] = "six" }),
            ("StringString", new Dictionary<string, string> { ["a"] = "b" }),
            ("OtherAssembly", new Uri("https://example.test/")));
        var storage = new Dictionary<string, DynamicVariantType> { ["root"] = value };

        var json = formatter.Serialize(storage);
        var restored = formatter.Deserialize(json)["root"];

        // Serializing the deserialized result must give back the same JSON, so every marker
        // survives a full cycle.
        Assert.Equal(json, formatter.Serialize(formatter.Deserialize(json)));
        // Numbers come back widened: the int as long and the double as decimal.
        Assert.Equal(3L, restored["Int"]);
        Assert.Equal(1.5m, restored["Double"]);
        // A nested storage inside an enum-keyed dictionary comes back as a DynamicVariantType.
        Assert.Equal("nested", ((DynamicVariantType)((Dictionary<ChartColorParameter, IObjectStorage>)restored["ByColor"])[ChartColorParameter.Grid])["Name"]);
        Assert.Equal(40L, ((Dictionary<long, long>)restored["LongLong"])[4]);
        Assert.Equal(new Uri("https://example.test/"), restored["OtherAssembly"]);
    }

    [Fact]
    public void CorruptedOrUnreadableFileGivesAFailedLoadWithAnEmptyStorage()
    {
        var container = new TestContainer();
        // Truncated JSON gives IsStorageDecryptable false and an empty storage instead of an
        // exception.
        File.WriteAllText(container.StorageFile, "[{\"key\":");
        var corrupted = container.Get<IFileStorage>().LoadStorageFrom(Path.Combine(container.DataFolder, "settings"));
        Assert.False(corrupted.IsStorageDecryptable);
        Assert.Empty(corrupted.Storage);

        File.WriteAllText(container.StorageFile, "[]");
        // The content is valid but held open with FileShare.None, so it cannot be read; that
        // failure reports the same way as the corrupted file.
        using var locked = new FileStream(container.StorageFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None);

        var result = container.Get<IFileStorage>().LoadStorageFrom(Path.Combine(container.DataFolder, "settings"));

        Assert.False(result.IsStorageDecryptable);
        Assert.Empty(result.Storage);
    }

    /// <summary>
    /// Builds a DynamicVariantType from name and value pairs, added in the order given.
    /// </summary>
    private static DynamicVariantType Storage(params (string Name, object Value)[] values)
    {
        var storage = new DynamicVariantType();
        foreach (var (name, value) in values)
        {
            storage.Add(name, value);
        }

        return storage;
    }
}
