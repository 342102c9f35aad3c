/*
 * Checks single engine scripts and two helper types by building their objects directly, stepping a
 * player loop with PlayerLoop.Frames and reading back transforms, material values and returned
 * vectors. The asserted numbers fit frames of 0.02 seconds. For example, 50 frames at 90 degrees a
 * second turn an object 90 degrees.
 */
using UnityEngine;
using Xunit;

public class EngineScriptTests : SceneTest
{
    [Fact]
    public void RotateObjectSpinsAtSpeedAboutTheChosenAxes()
    {
        var spinner = new GameObject("spinner");
        // The object stays inactive while axis and speed are set, so the script's start-up runs
        // only after both are in place, when the object is activated.
        spinner.SetActive(false);
        var rotate = spinner.AddComponent<rotateObject>();
        rotate.rotateY = true;
        rotate.speed = 90f;
        spinner.SetActive(true);

        // At 90 degrees a second, 50 frames of 0.02 seconds come to 90 degrees about y, and x
        // stays at zero.
        PlayerLoop.Frames(50, Frame);

        Vector3 euler = spinner.transform.rotation.eulerAngles;
        Assert.InRange(euler.y, 88f, 92f);
        Assert.InRange(euler.x, -0.01f, 0.01f);

        // Disabled, the script stops turning; enabled again, it turns at the same speed.
        rotate.enabled = false;
        PlayerLoop.Frames(50, Frame);
        rotate.enabled = true;
        PlayerLoop.Frames(50, Frame);
        // 180 rather than 270 shows that the 50 disabled frames added no turn.
        Assert.InRange(spinner.transform.rotation.eulerAngles.y, 178f, 182f);
    }

    [Fact]
    public void LookAtCameraFacesTheDeepestPerspectiveCamera()
    {
        var near = new GameObject("near");
        near.AddComponent<Camera>().depth = 1f;
        near.transform.position = new Vector3(0f, 0f, 10f);
        var deep = new GameObject("deep");
        deep.AddComponent<Camera>().depth = 5f;
        deep.transform.position = new Vector3(10f, 0f, 0f);
        var flat = new GameObject("flat");
        var ortho = flat.AddComponent<Camera>();
        ortho.depth = 9f;
        ortho.orthographic = true;
        flat.transform.position = new Vector3(-10f, 0f, 0f);

        var board = new GameObject("board");
        var look = board.AddComponent<LookAtCamera>();
        look.flipAroundYAxis = false;
        PlayerLoop.Frame(Frame);
        // The orthographic camera has the highest depth, 9, but is passed over. The board at the
        // origin turns toward the depth-5 camera at +x, not the depth-1 camera at +z.
        Assert.True((board.transform.forward - Vector3.right).magnitude < 1e-3f);

        look.flipAroundYAxis = true;
        PlayerLoop.Frame(Frame);
        // With the flip the board faces straight away from that camera, toward -x.
        Assert.True((board.transform.forward - Vector3.left).magnitude < 1e-3f);

        // Raising the camera to y 10 would tilt the board upward. With lockY the x angle stays 0
        // and the y angle stays 90, so the board faces +x level.
        deep.transform.position = new Vector3(10f, 10f, 0f);
        look.flipAroundYAxis = false;
        look.lockY = true;
        PlayerLoop.Frame(Frame);
        Assert.InRange(board.transform.rotation.eulerAngles.x, -0.01f, 0.01f);
        Assert.InRange(board.transform.rotation.eulerAngles.y, 89.9f, 90.1f);
    }

    [Fact]
    public void CloakTestSwapsMaterialAfterItsDelayAndDrivesTheDissolveValue()
    {
        var own = new Material((Shader)null);
        var cloak = new Material((Shader)null);
        var machine = new GameObject("machine");
        machine.AddComponent<Renderer>().sharedMaterial = own;
        var script = machine.AddComponent<cloaktest>();
        script.cloakMat = cloak;
        script.timedelay = 1;
        // The dissolve value is read from this material instance, which the script holds, not from
        // the shared own material.
        Material instance = script.currentMat;

        // The coroutine name is a hidden string, so the start in Awake finds no method.
        script.StartCoroutine("Wait");
        PlayerLoop.Frames(20, Frame);
        string dissolve = StringLookup.Get(1840105246);
        // Update writes the value before it counts down: 0.6 less 19 frames.
        Assert.InRange(instance.GetFloat(dissolve), 0.21f, 0.23f);

        // After 55 frames, 1.1 seconds and past the one-second delay, the renderer holds the cloak
        // material object itself and its dissolve value has come down near zero.
        PlayerLoop.Frames(35, Frame);
        Assert.Same(cloak, machine.GetComponent<Renderer>().material);
        Assert.InRange(cloak.GetFloat(dissolve), -0.3f, 0.3f);
    }

    [Fact]
    public void VelocityDamperSmoothsTowardTheCappedTarget()
    {
        var damper = new VelocityDamper(10f, 1f, 1f);
        Vector3 speed = Vector3.zero;
        // Each result is fed back in as the current value. After 100 steps of 0.02 seconds toward
        // a target of 50, it levels off below the cap of 10.
        for (int i = 0; i < 100; i++)
            speed = damper.ComputeSmoothedPosition(new Vector3(50f, 0f, 0f), speed, 0.02f);
        Assert.InRange(speed.x, 8f, 10f);

        // One 0.02-second step toward a zero target takes about 0.2 off, a slowing of about 10 per
        // second each second.
        Vector3 slower = damper.ComputeSmoothedPosition(Vector3.zero, speed, 0.02f);
        Assert.InRange(speed.x - slower.x, 0.19f, 0.21f);
    }

    [Fact]
    public void WeakKeyEqualsWhileTheTargetLivesWithoutKeepingItAlive()
    {
        var target = new object();
        var first = new WeakKey<object>(target);
        var second = new WeakKey<object>(target);
        Assert.True(first == second);
        Assert.Equal(target.GetHashCode(), second.GetHashCode());
        Assert.False(first == new WeakKey<object>(new object()));

        // The orphan's target is created in another method, so no local in this test keeps it
        // reachable during the collection.
        WeakKey<object> orphan = MakeOrphan();
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        Assert.False(orphan.IsTargetAlive());
        // Once its target is gone, a key equals nothing, not even itself.
        Assert.False(orphan.Equals(orphan));
        // This keeps target reachable up to here, so first and second above were compared against
        // a live object.
        System.GC.KeepAlive(target);
    }

    static WeakKey<object> MakeOrphan()
    {
        return new WeakKey<object>(new object());
    }
}
