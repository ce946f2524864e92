/*
 * Another field-less IAnalyticEvent record; any two instances compare equal as records.
 */
namespace Mobile.Domain.Analytic.Events;

public sealed record WithdrawalOpenedAnalyticEvent : IAnalyticEvent;
