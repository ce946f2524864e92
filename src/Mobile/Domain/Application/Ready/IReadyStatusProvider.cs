/*
 * Reports whether something is ready and raises IsReadyChanged when that changes; ReadyAsync is
 * built on it.
 */
using System;

namespace Mobile.Domain.Application.Ready;

public interface IReadyStatusProvider
{
    bool IsReady { get; }
    event Action IsReadyChanged;
}
