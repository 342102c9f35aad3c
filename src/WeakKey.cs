/// <summary>
/// Holds an object through a weak reference so it can act as a hash key without keeping the object
/// alive; equality follows the target's identity while it lives, and the hash never changes.
/// </summary>
internal sealed class WeakKey<T> : System.IEquatable<WeakKey<T>> where T : class {
    private readonly int hashCode;
    private readonly System.WeakReference reference;

    public WeakKey(T reference) {
        this.reference = new System.WeakReference(reference);
        // The hash is taken now so it stays stable after collection; a null argument throws here.
        this.hashCode = reference.GetHashCode();
    }

    public bool IsTargetAlive() {
        return this.reference.IsAlive;
    }
    public T GetTarget() {
        return (T)this.reference.Target;
    }

    public override bool Equals(object arg) {
        return arg is WeakKey<T> && Equals((WeakKey<T>)arg);
    }

    public bool Equals(WeakKey<T> other) {
        return this == other;
    }

    public override int GetHashCode() {
        return this.hashCode;
    }

    public static bool operator !=(WeakKey<T> lhs, WeakKey<T> rhs) {
        return !(lhs == rhs);
    }

    public static bool operator ==(WeakKey<T> lhs, WeakKey<T> rhs) {
        if ((object)lhs == null || (object)rhs == null) {
            return (object)lhs == (object)rhs;
        }

        if (lhs.hashCode != rhs.hashCode) {
            return false;
        }

        var lhsTarget = (T)lhs.reference.Target;
        var rhsTarget = (T)rhs.reference.Target;

        // Once either target is collected, keys never compare equal, even to themselves.
        if (lhsTarget == null || rhsTarget == null) {
            return false;
        }

        // Because T is only constrained to class, == compares references and ignores any
        // overridden equality.
        return lhsTarget == rhsTarget;
    }
}
