/// <summary>
/// A callback taking one flag (e.g. whether a sale's info arrived).
/// </summary>
public delegate void VoidBoolCallBack(bool bValue);
