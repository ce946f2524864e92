using Mobile.Domain.Promises;

namespace Mobile.Domain.Symbols.Promises;

public class GetSymbolModelPromiseResult : PromiseResult
{
    public GetSymbolModelPromiseResult(bool succeed, ISymbol symbolModel) : base(succeed)
    {
        SymbolModel = symbolModel;
    }

    /// <summary>
    /// Null when the symbol was not found.
    /// </summary>
    public ISymbol SymbolModel { get; }
}
