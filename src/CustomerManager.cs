/// <summary>
/// Holds only an empty DIALOG_TYPE enum and has no other members.
/// </summary>
public class CustomerManager
{
    public enum DIALOG_TYPE
    {
    }
}
