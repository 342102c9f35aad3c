internal sealed class TypedLink : ValueBehaviour {

  public TypedLink(string name, string path, int index) : base(name, path, index) {
  }

  public Component GetComponent() {
    // The stored short is the Component kind itself, so the cast only names it.
    return (Component)GetStoredValue();
  }
}
