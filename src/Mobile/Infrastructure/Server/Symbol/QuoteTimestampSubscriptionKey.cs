/*
 * An immutable key that identifies a quote-timestamp subscription by context and symbol, with
 * value equality and hashing over both fields.
 */
using System;
using Mobile.Domain.Symbols.Quotes;

namespace Mobile.Infrastructure.Server.Symbol;

public readonly struct QuoteTimestampSubscriptionKey : ISubscriptionKey, IEquatable<QuoteTimestampSubscriptionKey>
{
  public QuoteTimestampSubscriptionKey(
    int contextId,
    long symbolId)
  {
    ContextId = contextId;
    SymbolId = symbolId;
  }

  public int ContextId { get; }

  public long SymbolId { get; }

  /// <summary>
  /// Only SymbolId is written, so two keys that differ only in ContextId produce the same log text.
  /// </summary>
  public string GetStringRepresentationForLogger()
    => SymbolId.ToString();

  public bool Equals(QuoteTimestampSubscriptionKey other)
    => ContextId == other.ContextId && SymbolId == other.SymbolId;

  /// <summary>
  /// Boxed keys are equal only to other boxed keys of this type.
  /// </summary>
  public override bool Equals(object obj)
    => obj is QuoteTimestampSubscriptionKey key && Equals(key);

  public override int GetHashCode()
    => HashCode.Combine(ContextId, SymbolId);
}
