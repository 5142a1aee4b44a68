/*
 * Drives UIMainController's window stack directly, checking which UI root holds each panel as
 * windows are pushed, popped, pushed again and cleared.
 */
using System;
using UnityEngine;
using Xunit;

public class WindowStackTests : WindowTest
{
    static string RootOf(string panel)
    {
        return GameObject.Find(panel).transform.parent.name;
    }

    [Fact]
    public void PushedWindowsWaitBehindAndComeBackOnPop()
    {
        Boot();
        UIMainController ui = UIMainController.GetInstance();

        ui.Push(UIType.Setting);
        ui.Push(UIType.ShopPlane);
        ui.Push(UIType.LeaderBoard);
        Assert.Equal(UIType.LeaderBoard, Top);
        // Windows below the top are moved under UIRootBack, and the top panel sits under
        // UIRootFront.
        Assert.Equal("UIRootBack", RootOf("SettingPanel"));
        Assert.Equal("UIRootBack", RootOf("ShopPlanePanel"));
        Assert.Equal("UIRootFront", RootOf("LeaderBoardPanel"));

        ui.Pop();
        Assert.Equal(UIType.ShopPlane, Top);
        Assert.Equal("UIRootFront", RootOf("ShopPlanePanel"));
        Assert.False(Shown("LeaderBoardPanel"));

        ui.Push(UIType.Setting);
        Assert.Equal(UIType.Setting, Top);
        // Pushing Setting while it is deeper in the stack leaves a stack of Setting alone instead
        // of adding a second entry.
        Assert.Equal(new[] { UIType.Setting }, ui.windowStack.ToArray());
        Assert.Equal("UIRootFront", RootOf("SettingPanel"));

        ui.Clear();
        Assert.Equal(UIType.UnKnown, Top);
        Assert.False(Shown("SettingPanel"));
        Assert.True(Shown("MapChoosePlane/Bottom/Button_Play"));
        // Once cleared the stack is empty, and Pop then throws InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => ui.Pop());
    }
}
