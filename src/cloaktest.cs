using UnityEngine;
using System.Collections;

/// <summary>
/// Alternates the renderer between its own material and cloakMat on a timer, and every frame pushes
/// the dissolve value between speed and -speed into the material.
/// </summary>
public class cloaktest : MonoBehaviour
{
    public Material cloakMat;
    public Material currentMat;
    public Renderer rend;
    /// <summary>
    /// Cloaking is true by default, so Update counts this down from 0.6 at startup. With speed 0.3
    /// it reaches -0.3 after 0.9 s.
    /// </summary>
    private float dissolve = 0.6f;
    public float speed = 0.3f;
    public bool cloaking = true;
    public int timedelay = 5;

    // Awake gets called right before Start
    void Awake()
    {
        Debug.Log(StringLookup.Get(1840105207));

        rend = GetComponent<Renderer>();
        // Renderer.material hands back this renderer's own material instance, so later reads can
        // be compared with this reference.
        currentMat = rend.material; // save the current material so it could be switched back
        // A coroutine started by name runs a method of this script, and only StopCoroutine with
        // the same name stops it.
        StartCoroutine(StringLookup.Get(1840105184));
    }

    void Update()
    {
        // This is written every frame, even while dissolve sits clamped at either end.
        rend.material.SetFloat(StringLookup.Get(1840105246), dissolve); // smoothly change the value of the dissolve

        if (cloaking == true) // if we are cloaking dissolve the model
        {
            // It drops one unit per second regardless of frame rate, so going from speed to -speed
            // takes 2 × speed seconds (0.6 s at 0.3).
            dissolve -= Time.deltaTime; // clock it down by Time.deltaTime

        if (dissolve < -speed) // smoothly change the value from speed to -speed creating a pause between dissolving and cloaking so it looks smoother
        {
            dissolve = -speed;
        }

        }
        else // if we choose to reverse the dissolve process
        {
            // It rises one unit per second, so -0.3 back to 0.3 takes 0.6 s, matching the speed *
            // 2 wait in Wait.
            dissolve += Time.deltaTime; // count it back up

            if (dissolve > speed) 
            {
                dissolve = speed;
            }
        }

    } 

    /// <summary>
    /// Each run waits, toggles the cloak state once, then starts the next run, so the cycle
    /// repeats.
    /// </summary>
    IEnumerator Wait()
    {
        // timedelay is an int, so the delay is whole seconds only.
        yield return new WaitForSeconds(timedelay); // wait for the specified amount of time before cloaking
        {
            Debug.Log(StringLookup.Get(1840105183));
            // This compares references, not material contents.
            if (rend.material == currentMat) // check if the material is currentMat
            {
                rend.material = cloakMat;// change to clockMat
                // Starting at the top of the range makes the countdown run the full 2 × speed
                // seconds.
                dissolve = speed; // reset dissolve to the highest value it can have
                cloaking = true; // start the dissolve process
            }
            else // if it is cloakMat
            {
                cloaking = false; // reverse the dissolve process
                // This is the time the count-up needs to climb from -speed to speed. Keeping both
                // tied to speed keeps them in step.
                yield return new WaitForSeconds(speed * 2); // double the value or dissolution cycle duration and wait until we change it back

                // The swap back happens only after dissolve has reached speed.
                rend.material = currentMat; // change it back

            }
            // This uses the same name as in Awake. Coroutines stop when the object is deactivated,
            // and Awake does not run again.
            StartCoroutine(StringLookup.Get(1840105184));
        }
    }
}
