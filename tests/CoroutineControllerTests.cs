/*
 * Checks the controller that CreateCoroutineController gives: a second Start while it runs is
 * refused, it goes back to None once its routine ends, Setup arms it again with a new routine, and
 * a Stop while asleep ends that run.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class CoroutineControllerTests
{
    class Owner : MonoBehaviour { }

    [Fact]
    public void ARunningControllerDropsASecondStartAndRunsOnceThrough()
    {
        Engine.Reset();
        var owner = new GameObject("Owner").AddComponent<Owner>();
        int runs = 0, steps = 0;
        IEnumerator Save() { runs++; for (int i = 0; i < 3; i++) { steps++; yield return null; } }

        var controller = owner.CreateCoroutineController(Save());
        Assert.True(controller.Start());
        Assert.False(controller.Start());
        // Start already took the first step, so two frames leave it Running and one more frame
        // finishes the routine.
        Engine.Step(2);
        Assert.Equal(CoroutineController.STATUS.Running, controller.Status);
        Engine.Step(1);
        Assert.Equal(CoroutineController.STATUS.None, controller.Status);
        Assert.Equal(1, runs);
        Assert.Equal(3, steps);

        controller.Setup(Save());
        Assert.True(controller.Start());
        Engine.Step(3);
        Assert.Equal(2, runs);
        Assert.Equal(CoroutineController.STATUS.None, controller.Status);

        // Stopped while asleep without a timer: it ends there, and starts again.
        controller.Setup(Save());
        controller.Start();
        Engine.Step(1);
        Assert.True(controller.Sleep());
        Engine.Step(1);
        Assert.True(controller.Stop());
        Engine.Step(3);
        // Eight steps: six from the two full runs and two from the third run before it slept and
        // was stopped.
        Assert.Equal(8, steps);
        controller.Setup(Save());
        Assert.True(controller.Start());
        Engine.Step(3);
        Assert.Equal(4, runs);
    }
}
