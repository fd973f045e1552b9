/*
 * Checks the change-notification contract of the data classes: setters only queue changes, commit
 * delivers them to the registered handlers, and unregist stops delivery. A second test shows that
 * one setter can raise more than one change.
 */
using System.Collections.Generic;
using Xunit;

public class IDataTests
{
    [Fact]
    public void ChangesReachTheirHandlersOnlyOnCommitWithTheLastValues()
    {
        var info = new TestInfo();
        var seen = new List<object[]>();
        System.Action<object[]> handler = args => seen.Add(args);
        info.regist(TestInfo.ID_CHANGE, handler);

        info.Id = 1;
        info.Id = 2;
        // Nothing is delivered while the values are only being set, so handlers never see a change
        // before commit.
        Assert.Empty(seen);

        info.commit();
        Assert.Single(seen);
        // Two assignments before one commit give a single call, and its arguments are { 1, 2 }.
        Assert.Equal(new object[] { 1, 2 }, seen[0]);

        // Nothing has been set since the last commit, so this commit delivers no second call.
        info.commit();
        Assert.Single(seen);

        info.unregist(TestInfo.ID_CHANGE, handler);
        info.Id = 3;
        info.commit();
        Assert.Single(seen);
    }

    [Fact]
    public void OneSetterRaisesEveryPropertyItChanges()
    {
        var user = new UserInfo();
        var raised = new List<string>();
        user.regist(UserInfo.DIAMOND_CHANGE, args => raised.Add(UserInfo.DIAMOND_CHANGE));
        user.regist(UserInfo.PROPERTY_CHANGE, args => raised.Add(UserInfo.PROPERTY_CHANGE));

        // Diamonds is set twice to the same value before one commit, yet DIAMOND_CHANGE and
        // PROPERTY_CHANGE are each raised once, in that order.
        user.diamonds = 5;
        user.diamonds = 5;
        user.commit();

        Assert.Equal(new[] { UserInfo.DIAMOND_CHANGE, UserInfo.PROPERTY_CHANGE }, raised);
    }
}
