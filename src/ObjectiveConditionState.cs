/// <summary>
/// Parameterless void callback type for objective completion.
/// </summary>
public delegate void ObjectiveCompleteDelegate();
