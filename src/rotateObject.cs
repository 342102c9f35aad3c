using UnityEngine;
using System.Collections;

public class rotateObject : MonoBehaviour
{
    public bool rotateX;
    public bool rotateY;
    public bool rotateZ;
    public float speed;

    private Vector3 rotationVector;

    /// <summary>
    /// Axis flags are read only here, so changing them later has no effect until the component is
    /// enabled again.
    /// </summary>
    private void OnEnable()
    {
        // Resetting first stops repeated enables from adding the axes twice.
        rotationVector = Vector3.zero;

        if(rotateX == true)
        {
            rotationVector += new Vector3(1, 0, 0);
        }

        if(rotateY == true)
        {
            rotationVector += new Vector3(0, 1, 0);
        }

        if(rotateZ == true)
        {
            rotationVector += new Vector3(0, 0, 1);
        }

        StartCoroutine(RotateObject());
    }

    /// <summary>
    /// Disabling the script stops its rotation; OnEnable starts it again.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator RotateObject()
    {
        while(true) // INFINITE looping so we constantly ratte our object
        {
            // Each selected axis turns at speed degrees per second, and a frame-rate independent
            // step comes from Time.deltaTime.
            transform.Rotate(rotationVector * Time.deltaTime * speed); // rotate the model

            yield return null;
        }
    }
}
