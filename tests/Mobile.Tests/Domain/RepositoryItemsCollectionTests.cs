/*
 * Covers the repository item collection: key-based synchronisation that updates items in place,
 * duplicate-aware Contains, and a filtered view. The view tracks both its source and its filter
 * until disposed. Collections are built and used inside _container.OnUI, and snapshots are taken
 * there and compared afterwards.
 */
using Mobile.Domain.Repositories.Collections;
using Mobile.Domain.Repositories.Collections.Filtering;
using Xunit;

namespace Mobile.Tests.Domain;

public class RepositoryItemsCollectionTests
{
    /// <summary>
    /// xUnit makes a new test class instance per test, so each test gets its own container.
    /// </summary>
    private readonly TestContainer _container = new();

    [Fact]
    public async Task DiffSyncItemsKeepsInstancesAndRaisesEachEventOnce()
    {
        var events = new List<string>();
        var kept = new Item(1, "old");
        var dropped = new Item(2, "dropped");
        var added = new Item(3, "added");

        var items = await _container.OnUI(() =>
        {
            var collection = new RepositoryItemsCollection<Item>(new[] { kept, dropped });
            collection.ItemsRemoved += removed => events.Add("removed " + string.Join(",", removed.Select(i => i.Name)));
            collection.ItemsAdded += newItems => events.Add("added " + string.Join(",", newItems.Select(i => i.Name)));
            collection.Changed += () => events.Add("changed");
            // Items are matched by Id. Item 1 stays the same instance and takes the new name
            // through the update callback. Item 2 has no match and is removed, and item 3 is new
            // and added.
            collection.DiffSyncItems(new[] { new Item(1, "new"), added }, item => item.Id, (item, other) => item.Name = other.Name);
            return collection.ToArray();
        });

        Assert.Equal(new[] { kept, added }, items);
        Assert.Equal("new", kept.Name);
        // Each event fires once, in the order removed, added, changed.
        Assert.Equal(new[] { "removed dropped", "added added", "changed" }, events);
    }

    [Fact]
    public async Task ContainsCountsDuplicates()
    {
        var item = new Item(1, "a");

        var answers = await _container.OnUI(() =>
        {
            var collection = new RepositoryItemsCollection<Item>();
            // The same instance added twice counts twice: one Remove leaves it contained, and the
            // second removes it.
            collection.AddRange(new[] { item, item });
            collection.Remove(item);
            var afterOneRemove = collection.Contains(item);
            collection.Remove(item);
            return (afterOneRemove, afterBoth: collection.Contains(item));
        });

        Assert.True(answers.afterOneRemove);
        Assert.False(answers.afterBoth);
    }

    [Fact]
    public async Task FilteredCollectionFollowsSourceAndFilterChanges()
    {
        var factory = _container.Get<IFilteredRepositoryItemsCollectionFactory>();
        var filter = new NameFilter("a");
        var a1 = new Item(1, "a");
        var b2 = new Item(2, "b");
        var a3 = new Item(3, "a");

        var snapshots = await _container.OnUI(() =>
        {
            var source = new RepositoryItemsCollection<Item>(new[] { a1, b2 });
            // The updatable view starts with only a1; each later snapshot follows a source or
            // filter change.
            var filtered = factory.CreateUpdatable<Item>(source, filter);
            var result = new List<Item[]> { filtered.ToArray() };
            source.Add(a3);
            result.Add(filtered.ToArray());
            source.Remove(a1);
            result.Add(filtered.ToArray());
            // Changing the filter raises Changed, after which the view holds only b2.
            filter.Name = "b";
            result.Add(filtered.ToArray());
            source.Clear();
            result.Add(filtered.ToArray());
            // Once disposed, the view stops following the source, so adding b2 again leaves it
            // empty.
            filtered.Dispose();
            source.Add(b2);
            result.Add(filtered.ToArray());
            return result;
        });

        Assert.Equal(new[] { new[] { a1 }, new[] { a1, a3 }, new[] { a3 }, new[] { b2 }, new Item[0], new Item[0] }, snapshots);
    }

    /// <summary>
    /// A mutable Name lets the sync callback update an item in place while Id stays the key.
    /// </summary>
    private sealed class Item(int id, string name)
    {
        public int Id { get; } = id;
        public string Name { get; set; } = name;
    }

    /// <summary>
    /// Matches items whose name equals the current name. Setting Name raises Changed so views using
    /// this filter recompute.
    /// </summary>
    private sealed class NameFilter(string name) : IRepositoryItemsFilter<Item>
    {
        private string _name = name;

        public string Name
        {
            set
            {
                _name = value;
                Changed?.Invoke();
            }
        }

        public bool MatchesTheFilter(Item item) => item.Name == _name;

        public event Action Changed;
    }
}
