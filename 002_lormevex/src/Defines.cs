// Small shared types of the server library: the request callback and the store kind.

public delegate void RequestComplete(string cmd, object data);

/// <summary>
/// pf360 is the only named value of this enum.
/// </summary>
public enum Store { pf360 }
