using UnityEngine;

/// <summary>
/// A built machine body: its root object and its rigidbody.
/// </summary>
public class PlayerBodyNode
{
    public GameObject root;
    public Rigidbody rigidbody;
}
