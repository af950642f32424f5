/// <summary>
/// Declares an empty class that has no members or behaviour.
/// </summary>
public class TAFPSDlg {}
