/// <summary>
/// How a modal was left.
/// </summary>
public enum ModalResult
{
    Closed
}
