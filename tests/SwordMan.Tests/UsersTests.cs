/*
 * Completing a level twice returns 0 then 1, the count before each call, so only the first
 * completion reports 0.
 */
using Sydelio.Common;
using UnityEngine;
using Xunit;

public class UsersTests : GameTest
{
    [Fact]
    public void LevelCompletionsAreCountedAndOnlyTheFirstIsReported()
    {
        Assert.Equal(0, Users.SetLevelComplete("1-1"));
        Assert.Equal(1, Users.SetLevelComplete("1-1"));
        Assert.Equal(2, Users.GetNumberOfCompletedLevel("1-1"));
        // An untouched level counts zero.
        Assert.Equal(0, Users.GetNumberOfCompletedLevel("1-2"));

        Users.IncrementIapCounter();
        Users.IncrementIapCounter();
        Assert.Equal(2, PlayerPrefs.GetInt("iap_counter"));
    }
}
