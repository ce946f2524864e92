/*
 * The two sides of a quoted price.
 */
namespace Mobile.Domain.Symbols;

public enum QuoteType
{
    Bid,
    Ask
}
