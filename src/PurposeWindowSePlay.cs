/// <summary>
/// Sound callback of the message window: 0 = OK, 2 = cursor, any other = cancel.
/// </summary>
public delegate void PurposeWindowSePlay(int no);
