/*
 * Drives the action queues with fixed frame steps and asserts ordering through logged strings.
 * Sequence queues run actions one after another and parallel queues run them together.
 * RepeatAction resolves its promise after its last interval, and interrupt and clean stop only
 * actions that allow it. Step is a minimal interruptible action whose start and end entries make
 * that ordering visible.
 */
using System.Collections.Generic;
using RSG;
using Xunit;

public class UpdateStepFrameworkTests
{
    /// <summary>
    /// Logs "name start" when executed and "name end" when completed, so a missing end entry shows
    /// an action was interrupted.
    /// </summary>
    class Step : InterruptDurationAction
    {
        public List<string> log;
        public string name;

        public override void execute()
        {
            log.Add(name + " start");
        }

        protected override void complete()
        {
            log.Add(name + " end");
        }
    }

    [Fact]
    public void SequenceRunsOneActionAfterTheOtherAndDelayFiresOnce()
    {
        var log = new List<string>();
        var queue = new SequenceQueue();
        queue.addAction(new DelayAction(0.5f, () => log.Add("a")));
        queue.addAction(new DelayAction(0.5f, () => log.Add("b")));

        // Five steps of 0.2 give 1.0 seconds. That is enough for the first 0.5 delay but not for
        // the second, which only starts counting after the first finishes.
        for (int i = 0; i < 5; i++)
        {
            queue.frameUpdate(0.2f);
        }
        Assert.Equal(new[] { "a" }, log);

        // Ten more steps finish the second delay. The empty queue then leaves current null.
        for (int i = 0; i < 10; i++)
        {
            queue.frameUpdate(0.2f);
        }
        Assert.Equal(new[] { "a", "b" }, log);
        Assert.Null(queue.current);
    }

    [Fact]
    public void ParallelRunsAllActionsAtOnce()
    {
        var log = new List<string>();
        var queue = new ParallelQueue();
        queue.addAction(new DelayAction(0.5f, () => log.Add("slow")));
        queue.addAction(new DelayAction(0.2f, () => log.Add("fast")));

        // "fast" (0.2) fires on the first step and "slow" (0.5) by the third, at 0.6. The log
        // therefore follows duration, not the order the actions were added.
        for (int i = 0; i < 3; i++)
        {
            queue.frameUpdate(0.2f);
        }
        Assert.Equal(new[] { "fast", "slow" }, log);
    }

    [Fact]
    public void RepeatResolvesAfterItsLastInterval()
    {
        bool resolved = false;
        var promise = new Promise();
        promise.Then(() => resolved = true);
        var repeat = new RepeatAction(3, 1, promise);

        // At 0.5 per frame, five frames reach 2.5 seconds and leave the promise unresolved. The
        // sixth frame reaches 3.0, resolving it and marking the repeat complete.
        for (int i = 0; i < 5; i++)
        {
            repeat.frameUpdate(0.5f);
        }
        Assert.False(resolved);

        repeat.frameUpdate(0.5f);
        Assert.True(resolved);
        Assert.True(repeat.isComplete);
    }

    [Fact]
    public void InterruptStopsOnlyWhatMayBeInterrupted()
    {
        var log = new List<string>();
        var parallel = new InterruptParallelQueue();
        var soft = new Step { log = log, name = "soft", duration = 1 };
        var hard = new Step { log = log, name = "hard", duration = 1, canInterrupt = false };
        parallel.addAction(soft);
        parallel.addAction(hard);
        parallel.frameUpdate(0.1f);
        // Interrupting after one frame flags soft, which never logs an end. Hard has canInterrupt
        // false, so it runs out its second over the following frames and logs "hard end".
        parallel.interrupt();
        for (int i = 0; i < 12; i++)
        {
            parallel.frameUpdate(0.1f);
        }
        Assert.True(soft.isInterrupt);
        Assert.Equal(new[] { "hard start", "soft start", "hard end" }, log);

        log.Clear();
        var sequence = new InterruptSequenceQueue();
        var first = new Step { log = log, name = "first", duration = 1 };
        sequence.addAction(first);
        sequence.addAction(new Step { log = log, name = "second", duration = 1 });
        // The log expects "first start" even though no frame has run, so adding to an empty
        // sequence starts its first action. Clean then interrupts it and clears the queue, so
        // "second" never starts.
        sequence.clean();
        sequence.frameUpdate(2);
        Assert.True(first.isInterrupt);
        Assert.Null(sequence.current);
        Assert.Equal(new[] { "first start" }, log);
    }

    [Fact]
    public void AnActionAddedBehindARunningOneDoesNotStepIt()
    {
        var log = new List<string>();
        var sequence = new InterruptSequenceQueue();
        var first = new Step { log = log, name = "first", duration = 1 };
        sequence.addAction(first);
        sequence.frameUpdate(0.5f);
        // Records the running action's duration after half a step. Adding a second action must
        // neither change it nor replace current.
        float left = first.duration;
        sequence.addAction(new Step { log = log, name = "second", duration = 1 });
        Assert.Equal(left, first.duration);
        Assert.Same(first, sequence.current);
    }
}
