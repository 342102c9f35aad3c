using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One history snapshot: a state per rigidbody plus the frame info it belongs to.
/// </summary>
internal sealed class RigidbodyHistoryFrame : PlayerHistoryFrame {
    public List<RigidbodyState> bodies;
    public FrameInfo frameInfo;

    public RigidbodyHistoryFrame() { }

    /// <summary>
    /// Preallocates blank states to be filled later; with a count of zero or less, bodies stays
    /// null rather than empty.
    /// </summary>
    public RigidbodyHistoryFrame(int activeBodyCount, FrameInfo frameInfo) {
        if (activeBodyCount > 0) {
            bodies = new List<RigidbodyState>(activeBodyCount);
            for (var i = 0; i < activeBodyCount; i++) {
                bodies.Add(new RigidbodyState());
            }
        }

        this.frameInfo = frameInfo;
    }

    /// <summary>
    /// Captures live state, one entry per node in the same order as the node list.
    /// </summary>
    public RigidbodyHistoryFrame(List<PlayerBodyNode> nodes, FrameInfo frameInfo) {
        bodies = new List<RigidbodyState>(nodes.Count);
        for (var i = 0; i < nodes.Count; i++) {
            bodies.Add(new RigidbodyState(nodes[i].rigidbody));
        }

        this.frameInfo = frameInfo;
    }

    public sealed class RigidbodyState {
        public Vector3 Position;
        public Vector3 WorldCenterOfMass;
        public Quaternion Rotation;
        public Vector3 CenterOfMass;
        public Vector3 AngularVelocity;

        public RigidbodyState() { }

        /// <summary>
        /// Angular velocity is copied but linear velocity is not stored.
        /// </summary>
        public RigidbodyState(Rigidbody body) {
            Position = body.position;
            Rotation = body.rotation;
            CenterOfMass = body.centerOfMass;
            WorldCenterOfMass = body.worldCenterOfMass;
            AngularVelocity = body.angularVelocity;
        }
    }
}
