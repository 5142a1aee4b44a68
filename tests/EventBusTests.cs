/*
 * Exercises the EventManager held by the EventDispatcher singleton: a listener hears triggers
 * until removed, each key fixes one delegate signature so a different type throws on add, trigger
 * or remove, an exception in one listener is logged while the rest still run, and a key whose last
 * listener is removed accepts a new signature.
 */
using System;
using Xunit;

public class EventBusTests : GameTest
{
    static EventManager Bus
    {
        get { return EventDispatcher.GetInstance().GetEventManagerInstance; }
    }

    [Fact]
    public void ListenerHearsTriggersUntilRemoved()
    {
        int heard = 0;
        Action<int> listener = value => heard += value;
        Bus.AddEventListener(EventStringEnum.OnMoneyNumChanged, listener);

        Bus.TriggerEvent(EventStringEnum.OnMoneyNumChanged, 5);
        Bus.RemoveEventListener(EventStringEnum.OnMoneyNumChanged, listener);
        Bus.TriggerEvent(EventStringEnum.OnMoneyNumChanged, 7);

        Assert.Equal(5, heard);
    }

    [Fact]
    public void MismatchedSignaturesThrow()
    {
        Bus.AddEventListener<string>(EventStringEnum.OnChooseMap, name => { });

        // The key already holds an Action<string>, so an Action<int> listener, an int trigger and
        // a parameterless removal each throw Exception.
        Assert.Throws<Exception>(() => Bus.AddEventListener<int>(EventStringEnum.OnChooseMap, index => { }));
        Assert.Throws<Exception>(() => Bus.TriggerEvent(EventStringEnum.OnChooseMap, 3));
        Assert.Throws<Exception>(() => Bus.RemoveEventListener(EventStringEnum.OnChooseMap, () => { }));
    }

    [Fact]
    public void FaultyListenerIsLoggedAndTheOthersStillRun()
    {
        bool secondRan = false;
        Bus.AddEventListener(EventStringEnum.OnVolumeChanged, () => { throw new InvalidOperationException("faulty listener"); });
        Bus.AddEventListener(EventStringEnum.OnVolumeChanged, () => secondRan = true);

        Bus.TriggerEvent(EventStringEnum.OnVolumeChanged);

        Assert.True(secondRan);
        Assert.Contains("faulty listener", Log);
    }

    [Fact]
    public void EmptiedKeyTakesAnySignature()
    {
        Action<bool> first = on => { };
        Bus.AddEventListener(EventStringEnum.OnPromotionAdsOn, first);
        // Removing the only listener empties the key, which frees it from the bool signature.
        Bus.RemoveEventListener(EventStringEnum.OnPromotionAdsOn, first);

        string heard = null;
        Bus.AddEventListener<string>(EventStringEnum.OnPromotionAdsOn, text => heard = text);
        Bus.TriggerEvent(EventStringEnum.OnPromotionAdsOn, "on");

        Assert.Equal("on", heard);
    }
}
