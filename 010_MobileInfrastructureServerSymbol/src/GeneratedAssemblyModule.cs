namespace Mobile.Infrastructure.Server.Symbol
{
    using StrongInject;

    [Register(typeof(SymbolRepository), Scope.SingleInstance, typeof(Mobile.Domain.Symbols.ISymbolRepository))]
    public sealed class GeneratedAssemblyModule
    {
    }
}
