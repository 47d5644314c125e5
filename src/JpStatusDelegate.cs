/// <summary>Receives a jackpot status reply.</summary>
public delegate void JpStatusDelegate(JSON jpStatus);
