/*
 * Subclasses call the protected Map methods to build an ordered list of member maps. Each entry
 * pairs a stored name with a delegate that reads the member and one that writes it back. Store
 * writes every entry in list order. Restore reads each name back and skips nulls. It then either
 * converts the value to the member's type or recurses through the mapper for nested objects,
 * dictionaries and lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

namespace Core.Mapper.Configuration;

/// <summary>
/// Lists the members of T to store, each under a name: the member's own unless another is given.
/// A member whose stored value is missing or null keeps the value a new T gives it.
/// </summary>
public abstract class ClassMap<T> : IClassMap where T : new()
{
    /// <summary>
    /// Only the Map methods add to this list. Store and Restore walk it in registration order.
    /// </summary>
    private readonly List<MemberMap> _members = new();

    public Type Type => typeof(T);

    public object CreateInstance()
    {
        return new T();
    }

    public void Store(object source, IObjectStorage storage, IClassMapper mapper)
    {
        foreach (var member in _members)
        {
            // The source is cast to T, so passing an object of another type throws
            // InvalidCastException.
            storage.Add(member.Name, member.ToStored((T)source, mapper));
        }
    }

    public void Restore(IObjectStorage storage, object target, IClassMapper mapper)
    {
        foreach (var member in _members)
        {
            var stored = storage[member.Name];

            if (stored != null)
            {
                member.FromStored((T)target, stored, mapper);
            }
        }
    }

    /// <summary>
    /// The getter expression is compiled once. When storedName is given it may be any expression;
    /// otherwise it must be a direct member access, or MemberName's cast throws. The raw getter
    /// result is stored. On restore, ConvertTo turns the stored value back into TProperty; for
    /// example, a stored long 5 for an int member becomes 5.
    /// </summary>
    protected void Map<TProperty>(Expression<Func<T, TProperty>> getter, Action<T, TProperty> setter, string storedName = null)
    {
        var get = getter.Compile();
        _members.Add(new MemberMap(
            storedName ?? MemberName(getter),
            (target, _) => get(target),
            (target, stored, _) => setter(target, (TProperty)ConvertTo(stored, typeof(TProperty)))));
    }

    protected void Map<TProperty>(string storedName, Expression<Func<T, TProperty>> getter, Action<T, TProperty> setter)
    {
        Map(getter, setter, storedName);
    }

    /// <summary>
    /// The stored name is taken from the first expression's member, so a value can be saved under
    /// another member's name than the one read and written.
    /// </summary>
    protected void Map<TName, TProperty>(Expression<Func<T, TName>> name, Expression<Func<T, TProperty>> getter, Action<T, TProperty> setter)
    {
        Map(getter, setter, MemberName(name));
    }

    /// <summary>
    /// A nested mapped object that may be null.
    /// </summary>
    protected void MapAsNullable<TProperty>(Expression<Func<T, TProperty>> getter, Action<T, TProperty> setter)
        where TProperty : class
    {
        var get = getter.Compile();
        _members.Add(new MemberMap(
            MemberName(getter),
            (target, mapper) => get(target) is { } value ? mapper.Store(value) : null,
            (target, stored, mapper) => setter(target, (TProperty)mapper.Restore(typeof(TProperty), (IObjectStorage)stored))));
    }

    /// <summary>
    /// A dictionary whose values are mapped objects.
    /// </summary>
    protected void MapAsDictionary<TKey, TValue>(Expression<Func<T, Dictionary<TKey, TValue>>> getter,
        Action<T, Dictionary<TKey, TValue>> setter)
    {
        var get = getter.Compile();
        _members.Add(new MemberMap(
            MemberName(getter),
            (target, mapper) => get(target)?.ToDictionary(pair => pair.Key, pair => StoreItem(pair.Value, mapper)),
            (target, stored, mapper) =>
            {
                // Keys come back through ConvertTo; for example, a stored long 3 becomes the int
                // key 3 for Dictionary<int, ...>. Values recurse through the mapper, and a null
                // value becomes default.
                var storedDictionary = (IDictionary)stored;
                setter(target, storedDictionary.Keys.Cast<object>().ToDictionary(
                    key => (TKey)ConvertTo(key, typeof(TKey)),
                    key => RestoreItem<TValue>(storedDictionary[key], mapper)));
            }));
    }

    /// <summary>
    /// A list whose items are mapped objects.
    /// </summary>
    protected void MapAsCollection<TItem>(string storedName, Expression<Func<T, List<TItem>>> getter,
        Action<T, List<TItem>> setter)
    {
        // This overload has no default name, so the stored name must always be passed.
        var get = getter.Compile();
        _members.Add(new MemberMap(
            storedName,
            (target, mapper) => get(target)?.Select(item => StoreItem(item, mapper)).ToList(),
            (target, stored, mapper) => setter(target, ((IEnumerable)stored).Cast<object>().Select(item => RestoreItem<TItem>(item, mapper)).ToList())));
    }

    private static IObjectStorage StoreItem(object item, IClassMapper mapper)
    {
        return item == null ? null : mapper.Store(item);
    }

    private static TItem RestoreItem<TItem>(object stored, IClassMapper mapper)
    {
        return stored == null ? default : (TItem)mapper.Restore(typeof(TItem), (IObjectStorage)stored);
    }

    /// <summary>
    /// Stored numbers come back as long or decimal, and enums and other scalars in their stored
    /// form; this turns them into the member's type.
    /// </summary>
    private static object ConvertTo(object stored, Type type)
    {
        // Null and values already of the member type are returned unchanged.
        if (stored == null || type.IsInstanceOfType(stored))
        {
            return stored;
        }

        // For an int? member the target is int, so a stored long 7 becomes a boxed int 7. That
        // boxed int then casts to int? in the setter.
        var targetType = Nullable.GetUnderlyingType(type) ?? type;

        if (targetType.IsEnum)
        {
            // A string is parsed as the enum member's name. Any other value is read as a number;
            // for example, a stored long 2 becomes the member whose value is 2.
            return stored is string name
                ? Enum.Parse(targetType, name)
                : Enum.ToObject(targetType, Convert.ToInt64(stored, CultureInfo.InvariantCulture));
        }

        // Convert.ChangeType throws when no conversion exists. It rounds to even, so a decimal 2.5
        // for an int member becomes 2.
        return Convert.ChangeType(stored, targetType, CultureInfo.InvariantCulture);
    }

    private static string MemberName<TMember>(Expression<Func<T, TMember>> expression)
    {
        // The body must be a member access. For x => x.A.B the name is B, and a body wrapped in a
        // conversion throws InvalidCastException.
        return ((MemberExpression)expression.Body).Member.Name;
    }

    private sealed record MemberMap(
        string Name,
        Func<T, IClassMapper, object> ToStored,
        Action<T, object, IClassMapper> FromStored);
}
