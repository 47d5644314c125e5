/// <summary>
/// Called by PathEffect when the last item of its path effect has arrived.
/// </summary>
public delegate void PathEffect_CallBack();
