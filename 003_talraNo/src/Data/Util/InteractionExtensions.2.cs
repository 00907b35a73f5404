/*
 * Runs a ReactiveUI interaction and delivers its output on the given scheduler, so handler results
 * reach the caller on that scheduler. Any null argument throws before Handle is called.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using ReactiveUI;

namespace _talraNo.Data.Util;

public static class InteractionExtensions
{
    public static IObservable<TOutput> HandleOn<TInput, TOutput>(
        this IInteraction<TInput, TOutput> interaction,
        TInput input,
        IScheduler scheduler)
    {
        ArgumentNullException.ThrowIfNull(interaction);
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(scheduler);

        return interaction.Handle(input).ObserveOn(scheduler);
    }
}
