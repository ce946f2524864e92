/*
 * Value wrapper for a quote price, with record value equality.
 */
namespace Mobile.Domain.Symbols.Quotes;

public readonly record struct Quote(decimal Value);
