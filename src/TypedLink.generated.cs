internal sealed class TypedLink : ValueBehaviour {

  public TypedLink(string name, string path, int index) : base(name, path, index) {
  }

  public Component GetComponent() {
    // Throws InvalidCastException unless the stored value is a Component or null.
    return (Component)GetStoredValue();
  }
}
