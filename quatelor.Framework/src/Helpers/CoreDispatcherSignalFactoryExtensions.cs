/*
 * Fluent shortcuts that choose a coalesce mode for a dispatcher signal factory step. Each one
 * rejects a null step with ArgumentNullException, then calls CoalesceSignals with a fixed
 * eCoreDispatcherCoalesceMode (Unique, Sequence or UniqueAndLast). It returns that call's
 * TNextStep unchanged, so the chain goes on with whatever step the selector yields.
 */
using System;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;

namespace quatelor.Framework.Helpers;

public static class CoreDispatcherSignalFactoryExtensions
{
    public static TNextStep CoalesceUniqueSignals<TDispatcherSignal, TNextStep>(
        this ICoreDispatcherSignalFactoryCoalesceSelector<TDispatcherSignal, TNextStep> currentStep)
    {
        // The null check runs before any mode is applied, so a null step never reaches
        // CoalesceSignals.
        if ( currentStep == null )
            throw new ArgumentNullException(nameof(currentStep));

        return currentStep.CoalesceSignals(eCoreDispatcherCoalesceMode.Unique);
    }

    public static TNextStep CoalesceSequenceSignals<TDispatcherSignal, TNextStep>(
        this ICoreDispatcherSignalFactoryCoalesceSelector<TDispatcherSignal, TNextStep> currentStep)
    {
        if ( currentStep == null )
            throw new ArgumentNullException(nameof(currentStep));

        return currentStep.CoalesceSignals(eCoreDispatcherCoalesceMode.Sequence);
    }

    public static TNextStep CoalesceUniqueAndLastSignal<TDispatcherSignal, TNextStep>(
        this ICoreDispatcherSignalFactoryCoalesceSelector<TDispatcherSignal, TNextStep> currentStep)
    {
        if ( currentStep == null )
            throw new ArgumentNullException(nameof(currentStep));

        return currentStep.CoalesceSignals(eCoreDispatcherCoalesceMode.UniqueAndLast);
    }
}
